// Part of a plain stand-in for the Unity engine's API, written for this build: AndroidJavaObject and
// AndroidJavaClass, here the stand-in for the game's Java activity (com.unity3d.player.UnityPlayer's
// currentActivity). There is no Java side: every call is logged with Debug.Log
// ("AndroidJavaObject.Call currentActivity Purchase(3, 0)") and returns default(T), an empty string for
// string, an empty array for arrays, and a new stand-in object named after the member for AndroidJavaObject.
// Billing: the game calls the activity's "Purchase"(id, firstPurchaseFlag) (AndroidStaticMethod.
// AndroidGoldCoinMethod) or "PayAliParameters"(title, money, serverIndex, buyIndex, orderInfo); the real
// activity answers with UnitySendMessage to the object holding the game's ChannelPay: "OnPurchaseFailed"(id)
// when the payment is not made, "PurchaseCallBack"(id as three digits, "005") when it is. Here every billing
// call answers unpaid, on the next frame. Only a test may set AndroidJavaObject.NextPurchaseAnswersPaid, which
// makes the next billing call (one only) answer paid instead.
// Sign-in: the channel's login service. The game calls the activity's "Login"() (AndroidCallBack.AndroidMethod); the
// activity answers with UnitySendMessage to the object holding AndroidCallBack: "LoginMethod"(account) when the user
// signs in, "LoginFaileMethod"("1") when not. Here the account is the one that the CHANNEL_LOGIN_ACCOUNT setting (an
// environment variable) names; where none is set, the login fails.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Not Unity's: for tests only. When true, the next billing call ("Purchase", "PayAliParameters")
		/// answers paid (PurchaseCallBack) instead of unpaid (OnPurchaseFailed); it turns false again at that call.</summary>
		public static bool NextPurchaseAnswersPaid;

		internal readonly string m_ClassName;
		readonly bool m_IsActivity;

		internal AndroidJavaObject(string className, bool isActivity)
		{
			m_ClassName = className ?? "";
			m_IsActivity = isActivity;
		}

		public void Call(string methodName, params object[] args)
		{
			Log("Call", methodName, args);
			if (m_IsActivity) AndroidActivityStandIn.OnCall(methodName, args);
		}
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Log("Call", methodName, args);
			if (m_IsActivity) AndroidActivityStandIn.OnCall(methodName, args);
			return Answer<ReturnType>(methodName);
		}
		public FieldType Get<FieldType>(string fieldName)
		{
			Log("Get", fieldName, null);
			return Answer<FieldType>(fieldName);
		}
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Log("GetStatic", fieldName, null);
			return Answer<FieldType>(fieldName);
		}

		public void Dispose() { }

		T Answer<T>(string member)
		{
			Type t = typeof(T);
			if (t == typeof(string)) return (T)(object)"";
			if (typeof(AndroidJavaObject).IsAssignableFrom(t)) return (T)(object)new AndroidJavaObject(member, member == "currentActivity");
			if (t.IsArray) return (T)(object)Array.CreateInstance(t.GetElementType(), 0);
			return default(T);
		}

		void Log(string op, string member, object[] args)
		{
			Debug.Log("AndroidJavaObject." + op + " " + m_ClassName + " " + member + (args == null && (op == "Get" || op == "GetStatic") ? "" : "(" + Format(args) + ")"));
		}

		internal static string Format(object[] args)
		{
			if (args == null) return "";
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < args.Length; i++)
			{
				if (i > 0) sb.Append(", ");
				sb.Append(FormatOne(args[i]));
			}
			return sb.ToString();
		}
		static string FormatOne(object a)
		{
			if (a == null) return "null";
			if (a is string s) return "\"" + s + "\"";
			if (a is AndroidJavaObject o) return o.m_ClassName;
			if (a is Array arr)
			{
				object[] items = new object[arr.Length];
				arr.CopyTo(items, 0);
				return "[" + Format(items) + "]";
			}
			if (a is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
			return a.ToString();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, false) { }
	}

	/// <summary>The Java activity's answers: UnitySendMessage calls, delivered on the next frame by a hidden
	/// object that lives across level loads (made again after Host.Reset).</summary>
	sealed class AndroidActivityStandIn : MonoBehaviour
	{
		static AndroidActivityStandIn s_Instance;

		struct Pending { public int Frame; public string Receiver; public string Method; public string Message; }
		readonly List<Pending> m_Pending = new List<Pending>();

		internal static void OnCall(string methodName, object[] args)
		{
			if (methodName == "Login")
			{
				string account = Environment.GetEnvironmentVariable("CHANNEL_LOGIN_ACCOUNT");
				if (string.IsNullOrEmpty(account)) Post("AndroidCallBack", "LoginFaileMethod", "1");
				else Post("AndroidCallBack", "LoginMethod", account);
				return;
			}
			int idIndex;
			if (methodName == "Purchase") idIndex = 0;
			else if (methodName == "PayAliParameters") idIndex = 3;
			else return;
			string raw = args != null && args.Length > idIndex && args[idIndex] != null ? args[idIndex].ToString() : "";
			bool paid = AndroidJavaObject.NextPurchaseAnswersPaid;
			AndroidJavaObject.NextPurchaseAnswersPaid = false;
			bool numeric = int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id);
			if (paid) Post("ChannelPay", "PurchaseCallBack", numeric ? id.ToString("000", CultureInfo.InvariantCulture) : raw);
			else Post("ChannelPay", "OnPurchaseFailed", numeric ? id.ToString(CultureInfo.InvariantCulture) : raw);
		}

		static void Post(string receiver, string method, string message)
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("AndroidJavaActivity (stand-in)");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<AndroidActivityStandIn>();
			}
			s_Instance.m_Pending.Add(new Pending { Frame = Time.frameCount, Receiver = receiver, Method = method, Message = message });
		}

		void Update()
		{
			List<Pending> due = m_Pending.FindAll(p => p.Frame < Time.frameCount);
			m_Pending.RemoveAll(p => p.Frame < Time.frameCount);
			foreach (Pending p in due) UnitySendMessage(p.Receiver, p.Method, p.Message);
		}

		/// <summary>UnitySendMessage(name of the object holding the receiver type, method, message).</summary>
		static void UnitySendMessage(string receiverType, string method, string message)
		{
			List<GameObject> receivers = new List<GameObject>();
			foreach (Object o in Host.AllObjectsOfType(typeof(MonoBehaviour), false))
				if (o.GetType().Name == receiverType && !receivers.Contains(((Component)o).gameObject)) receivers.Add(((Component)o).gameObject);
			if (receivers.Count == 0)
			{
				Debug.LogWarning("UnitySendMessage: no active object holds " + receiverType + "; " + method + "(\"" + message + "\") is lost");
				return;
			}
			foreach (GameObject go in receivers)
			{
				Debug.Log("UnitySendMessage(\"" + go.name + "\", \"" + method + "\", \"" + message + "\")");
				go.SendMessage(method, message);
			}
		}
	}
}
