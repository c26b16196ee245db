// Part of a plain stand-in for the Unity engine, written for this build. Host is not Unity's API: it is
// the frame loop that start/ and the tests call, and the bookkeeping behind the messages Unity sends
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, coroutines, Invoke, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly HashSet<Object> s_Awake = new HashSet<Object>();
		static readonly HashSet<Object> s_Started = new HashSet<Object>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> s_DelayedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<ScriptableObject> s_Assets = new List<ScriptableObject>();
		// FixedUpdate runs in steps of Unity's default fixed timestep on scaled time, before Update.
		const float FixedStep = 0.02f;
		static float s_FixedTime;
		internal static string s_PendingLevel;
		internal static AsyncOperation s_PendingLevelOperation;

		/// <summary>Scene names in build order, for Application.LoadLevel(int) and loadedLevel.</summary>
		public static readonly List<string> Levels = new List<string>();
		/// <summary>Called with the scene's name while a level loads, after the old scene's objects are gone and
		/// before OnLevelWasLoaded: the host builds the scene's objects there (no scene files exist).</summary>
		public static event Action<string> SceneLoading;
		public static bool QuitRequested { get; internal set; }

		class InvokeEntry
		{
			public MonoBehaviour Owner; public string Method; public float Due; public float Repeat;
		}

		// ---- the frame loop ----

		/// <summary>Runs one frame of the given unscaled length: Start, FixedUpdate, Update, Invokes, coroutines, LateUpdate,
		/// end of frame, destroys and a pending level load.</summary>
		public static void Frame(float deltaTime = 1f / 30f)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();
			foreach (MonoBehaviour b in LiveBehaviours()) if (Runs(b) && !s_Started.Contains(b)) CallStart(b);
			// The catch-up loop has no upper bound here, unlike Unity, which stops after its
			// maximum allowed timestep (one third of a second by default). At time scale 1, a 1/30
			// s frame runs one or two 0.02 s steps, but a single 1 s frame runs all 50 steps back
			// to back.
			for (MonoBehaviour[] fixedRun = LiveBehaviours(); s_FixedTime + FixedStep <= Time.time; s_FixedTime += FixedStep)
				foreach (MonoBehaviour b in fixedRun) if (Runs(b)) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in LiveBehaviours()) if (Runs(b)) Call(b, "Update");
			RunInvokes();
			StepCoroutines(false);
			foreach (MonoBehaviour b in LiveBehaviours()) if (Runs(b)) Call(b, "LateUpdate");
			StepCoroutines(true);
			for (int i = s_DelayedDestroy.Count - 1; i >= 0; i--)
				if (s_DelayedDestroy[i].Key <= Time.time) { QueueDestroy(s_DelayedDestroy[i].Value); s_DelayedDestroy.RemoveAt(i); }
			FlushDestroys();
			if (s_PendingLevel != null) FinishLevelLoad();
			Input.EndFrame();
		}
		public static void Frames(int count, float deltaTime = 1f / 30f) { for (int i = 0; i < count; i++) Frame(deltaTime); }
		public static void RunSeconds(float seconds, float deltaTime = 1f / 30f)
		{
			float end = Time.unscaledTime + seconds - deltaTime * 0.5f;
			while (Time.unscaledTime < end && !QuitRequested) Frame(deltaTime);
		}
		/// <summary>Runs frames until the condition holds or the seconds run out; returns the condition.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 10f, float deltaTime = 1f / 30f)
		{
			float end = Time.unscaledTime + maxSeconds;
			while (!condition())
			{
				if (Time.unscaledTime >= end || QuitRequested) return false;
				Frame(deltaTime);
			}
			return true;
		}

		/// <summary>Destroys every object and clears the loop's state, time and input: a fresh start (tests).</summary>
		public static void Reset()
		{
			// Objects that OnDestroy creates (a singleton looked up while tearing down) go too.
			while (s_Objects.Count > 0)
				foreach (GameObject go in s_Objects.ToArray()) if (go.m_Destroyed) s_Objects.Remove(go); else if (go.transform.m_Parent == null) DestroyNow(go); s_Awake.Clear(); s_Started.Clear(); s_DestroyQueue.Clear(); s_DelayedDestroy.Clear();
			s_Coroutines.Clear(); s_Invokes.Clear(); s_Assets.Clear();
			s_PendingLevel = null; s_PendingLevelOperation = null; QuitRequested = false; s_FixedTime = 0f;
			Time.Reset(); Input.Reset(); Application.ResetState(); StandInSettings.Reset();
		}

		static bool Runs(MonoBehaviour b) { return !b.m_Destroyed && b.m_Enabled && b.gameObject.activeInHierarchy && s_Awake.Contains(b); }
		static void CallStart(MonoBehaviour b) { s_Started.Add(b); Call(b, "Start"); }

		internal static IEnumerable<GameObject> LiveObjects() { return s_Objects.Where(o => !o.m_Destroyed).ToArray(); }
		static MonoBehaviour[] LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed) foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb && !mb.m_Destroyed) list.Add(mb);
			return list.ToArray();
		}
		internal static IEnumerable<Object> AllObjectsOfType(Type type, bool includeInactive)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
			if (includeInactive) foreach (ScriptableObject so in s_Assets.ToArray()) if (!so.m_Destroyed && type.IsInstanceOfType(so)) yield return so;
		}

		// ---- input for the frames to come ----

		/// <summary>The touches that Input reports from the next frame on, until set again.</summary>
		public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }
		public static Touch MakeTouch(TouchPhase phase, Vector2 position, int fingerId = 0) { return new Touch { phase = phase, position = position, fingerId = fingerId, tapCount = 1 }; }
		public static void SetMouse(Vector3 position, int button = -1, bool down = false) { Input.SetMouse(position, button, down); }
		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }

		// ---- objects, activation, messages ----

		internal static void Register(GameObject go)
		{
			go.m_Registered = true;
			s_Objects.Add(go);
			foreach (Transform c in go.transform.m_Children) Register(c.gameObject);
		}
		internal static bool IsAwake(Object o) { return s_Awake.Contains(o); }

		internal static void ActivateComponent(Component c)
		{
			if (!(c is MonoBehaviour b) || b.m_Destroyed) return;
			if (s_Awake.Add(b)) Call(b, "Awake");
			if (b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}
		/// <summary>The object has become active in the hierarchy: Awake (first time) and OnEnable down its tree.</summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray()) ActivateComponent(c);
			foreach (Transform child in go.transform.m_Children.ToArray()) Activate(child.gameObject);
		}
		internal static void Deactivate(GameObject go) { DeactivateTree(go); }
		internal static void DeactivateTree(GameObject go)
		{
			if (!go.m_ActiveSelf) return;
			foreach (Transform child in go.transform.m_Children.ToArray()) DeactivateTree(child.gameObject);
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour b && b.m_Enabled && s_Awake.Contains(b)) Call(b, "OnDisable");
			s_Coroutines.RemoveAll(co => co.m_Owner.gameObject == go);
		}
		internal static void SendAwakeAndEnable(ScriptableObject so)
		{
			s_Assets.Add(so);
			Call(so, "Awake");
			Call(so, "OnEnable");
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types) if (t.Name == name) return t;
			}
			throw new ArgumentException("No type named " + name);
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; if (mi.GetParameters().Length == 0) break; }
			s_Methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a message on the object if it has it (private methods too); a coroutine message is
		/// started as a coroutine. Exceptions are logged, as Unity does.</summary>
		public static void Call(Object target, string message) { Invoke(target, message, null, out bool _); }

		internal static object Invoke(Object target, string methodName, object value, out bool found)
		{
			MethodInfo m = FindMethod(target.GetType(), methodName);
			found = m != null;
			if (m == null) return null;
			object result = null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				result = m.Invoke(target, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			if (result is IEnumerator e2 && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator))
				return StartCoroutine(mb, e2, methodName);
			return result;
		}

		internal static bool SendTo(GameObject go, string methodName, object value)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				Invoke(c, methodName, value, out bool found);
				any |= found;
			}
			return any;
		}

		/// <summary>Calls a message on every live MonoBehaviour of active objects (OnApplicationPause, OnLevelWasLoaded …).</summary>
		public static void Broadcast(string message, object value = null)
		{
			foreach (MonoBehaviour b in LiveBehaviours()) if (b.gameObject.activeInHierarchy && !b.m_Destroyed) Invoke(b, message, value, out bool _);
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj) { if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj); }
		internal static void DestroyLater(Object obj, float when) { s_DelayedDestroy.Add(new KeyValuePair<float, Object>(when, obj)); }
		static void FlushDestroys()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				if (!o.m_Destroyed) DestroyNow(o);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour b && b.m_Enabled && s_Awake.Contains(b)) Call(b, "OnDisable");
				foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, false);
				go.m_Destroyed = true;
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				s_Objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c, true);
				c.gameObject?.m_Components.Remove(c);
			}
			else
			{
				if (obj is ScriptableObject) { Call(obj, "OnDisable"); Call(obj, "OnDestroy"); s_Assets.Remove((ScriptableObject)obj); }
				obj.m_Destroyed = true;
			}
		}
		static void DestroyComponent(Component c, bool disable)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour b)
			{
				bool awake = s_Awake.Contains(b);
				if (disable && awake && b.m_Enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
				if (awake) Call(b, "OnDestroy");
				s_Coroutines.RemoveAll(co => co.m_Owner == b);
				s_Invokes.RemoveAll(i => i.Owner == b);
				s_Awake.Remove(b); s_Started.Remove(b);
			}
			c.m_Destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.m_Done = true;
				return co;
			}
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in s_Coroutines.ToArray()) if (co.m_Owner == owner && which(co)) { co.m_Done = true; s_Coroutines.Remove(co); }
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Waiting;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
			if (w is Coroutine inner) return inner.m_Done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			// A null or any other plain yielded value is ready at the very next pass. So a routine
			// started during Update that yields null resumes later in that same frame, in the pass
			// after the Invokes, whereas Unity resumes it in the following frame.
			return true;
		}
		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.m_Done && !co.m_Owner.m_Destroyed && Ready(co, endOfFrame) && co.m_Owner.gameObject.activeInHierarchy) Step(co);
		}
		static void Step(Coroutine co)
		{
			while (co.m_Stack.Count > 0)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; co.m_Stack.Clear(); break; }
				if (co.m_Done) return;
				if (!more) { co.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Waiting = y;
				if (y is WaitForSeconds wfs) co.m_WaitUntil = Time.time + wfs.m_Seconds;
				return;
			}
			co.m_Done = true;
			s_Coroutines.Remove(co);
			// A coroutine waiting on this one goes on in the same frame, as in Unity.
			foreach (Coroutine waiting in s_Coroutines.ToArray())
				if (waiting.m_Waiting == co && !waiting.m_Done && waiting.m_Owner.gameObject.activeInHierarchy) Step(waiting);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat });
		}
		internal static void CancelInvokes(MonoBehaviour owner, string method) { s_Invokes.RemoveAll(i => i.Owner == owner && (method == null || i.Method == method)); }
		internal static bool IsInvoking(MonoBehaviour owner, string method) { return s_Invokes.Any(i => i.Owner == owner && (method == null || i.Method == method)); }
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.OrderBy(i => i.Due).ToArray())
			{
				if (e.Due > Time.time || !s_Invokes.Contains(e)) continue;
				if (e.Owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (e.Repeat > 0f) e.Due += e.Repeat; else s_Invokes.Remove(e);
				if (!e.Owner.gameObject.activeInHierarchy) continue;
				Invoke(e.Owner, e.Method, null, out bool found);
				if (!found) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
			}
		}

		// ---- levels ----

		internal static void FinishLevelLoad()
		{
			string level = s_PendingLevel;
			s_PendingLevel = null;
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
			if (!Levels.Contains(level)) Levels.Add(level);
			Application.s_LoadedLevelName = level;
			Time.s_LevelLoadTime = Time.time;
			SceneLoading?.Invoke(level);
			Broadcast("OnLevelWasLoaded", Levels.IndexOf(level));
			if (s_PendingLevelOperation != null) { s_PendingLevelOperation.isDone = true; s_PendingLevelOperation = null; }
		}
	}
}
