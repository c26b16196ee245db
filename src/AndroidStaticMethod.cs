/*
 * Static helpers that call a method by name on the current Android activity, reached through
 * UnityPlayer.currentActivity. Each helper builds its own AndroidJavaClass for every call and
 * differs only in the arguments it passes: an int, an int pair, a string pair, nothing, a mode and
 * level name, five payment strings, or one string. The class also holds shared static flags and
 * defaults and an MD5 hex helper.
 */
using UnityEngine;
using System.Security.Cryptography;

public class AndroidStaticMethod : MonoBehaviour {

	
	
	public static bool FinshTutoriaMan;
	public static bool FinshLoadLevel;
	public static bool FinshLoadLastLevel;

	public static bool SwitchFinshTutoriaMan;
	public static bool SwitchFinshLoadLevel;
	public static bool SwitchFinshLoadLastLevel;

	public static bool switchbool;
	
	public static string PlayerId = "UNITYTEST21";
	public static int ChannelCode = (int)ChannelTypeName.MINmae;
	public static string productname = string.Empty;

	/// <summary>
	/// Hashes the UTF-8 bytes with MD5 and writes each byte as two lowercase hex digits, so byte 10
	/// becomes "a", padded to "0a". MD5 gives 16 bytes and so 32 characters, which means the final
	/// PadLeft never changes the result.
	/// </summary>
	public static string MD5Encry(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding(); 
		byte[] bytes=ue.GetBytes(strToEncrypt); 
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider(); 
		byte[] hashBytes=md5.ComputeHash(bytes); 
		string hashString=string.Empty; 
		for(int count=0;count<hashBytes.Length;count++)
		{ 
			hashString+=System.Convert.ToString(hashBytes[count],16).PadLeft(2, '0'); 
		} 
		return hashString.PadLeft(32,'0'); 
	}
	
	/// <summary>
	/// Calls the Java method with one int argument; the codebase uses this with "UmengCount" and
	/// numeric event ids.
	/// </summary>
	public static void AndroidMethod(string MethodName,int id)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call(MethodName, id);
	}

	public static void AndroidGoldCoinMethod(string MethodName,int id,int firstpur = 0)
	{
		// The object[] fills Call's params array, so the Java method receives two int arguments
		// (id, firstpur), not one array. firstpur defaults to 0.
		object[] values = new object[2];
		values [0] = id;
		values [1] = firstpur;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call(MethodName,values);
	}
	
	
	
	public static void UmengStringMethod(string MethodName,string type,string values)
	{
		string[] myvalue = new string[2];

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		myvalue [0] = type;
		myvalue [1] = values;
		// Because of array covariance, a string[] is passed as the params object[] itself, so Java
		// receives two string arguments in the order type, values.
		jo.Call(MethodName,myvalue);

	}
	
	
	public static void AndroidSingleMethod(string MethodName)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call(MethodName);
	}
	
	
	public static void UmengLevelMethod(string MethodName,int mode,string levelname)
	{
		object[] values = new object[2];
		values [0] = mode;
		values [1] = levelname;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call(MethodName,values);
	}
	
	public static void PayAliParameters(string titledes,string money,string fuwuqiIndex,string BuyIndex,string orderInfor)
	{
		// The same covariance applies: the Java method receives five separate strings in exactly
		// this order.
		string[] values = new string[5];
		values[0] = titledes;
		values[1] = money;
		values[2] = fuwuqiIndex;
		values[3] = BuyIndex;
		values[4] = orderInfor;
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("PayAliParameters",values);
	}
	
	
	
	public static void PayAndroidMthodWithString(string methodname,string values)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Passes the single string as the only argument.
		jo.Call(methodname,values);
	}
	
}
