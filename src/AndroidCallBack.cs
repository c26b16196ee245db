/*
 * Signs the player in through the Android activity and loads their saved data. On Start it sends a
 * "UmengCount" event with 30 to the activity when no user id is stored, then asks the activity to
 * "Login" one second later. LoginMethod stores the account name and starts CheckLoginResult, which
 * loads the data and then opens MainMenu. GetPackageName turns a package name into a channel code
 * that CheckLoginResult later reads from PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;

public class AndroidCallBack : MonoBehaviour {

	/// <summary>
	/// Becomes true in LoginMethod. It is static, so it keeps its value across scene loads.
	/// </summary>
	public static bool LogInSuccess01=false;
	public static bool LogInSuccess02;
	public static bool Updatego;

	public static bool SwitchLogInSuccess01;
	public static bool SwitchLogInSuccess02;
	public static bool LogInFaile;

	private bool isFocus;
	public string AccountName;
	public GameObject tip;
	public bool tipbool;
	public static bool allowInGames;
	
	void Start()
	{
		// GetString returns an empty string for a missing key, so the first-run event fires only
		// while no account id has been stored.
		if (PlayerPrefs.GetString("fightbackuserid") == string.Empty) {
			AndroidStaticMethod.AndroidMethod ("UmengCount", 30);
		}
		StartCoroutine(WaitStartLogin());
	}
	
	
	public enum LevelType
	{
		None,
		Splash,
	}
	
	public BoxCollider splashclick;
	public LevelType leveltype;
	
	public void LogInClick()
	{
		Debug.Log("点击登录");
	}
	
	void LoginMethod(string message)
	{
		// The escaped form, not the raw message, is what gets stored under "fightbackuserid".
		AccountName = WWW.EscapeURL(message);
		PlayerPrefs.DeleteKey("fightbackuserid");
		PlayerPrefs.SetString("fightbackuserid", AccountName);
		LogInSuccess01 = true;
		StartCoroutine(CheckLoginResult());
	}

	public static void AndroidMethod(string MethodName)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call(MethodName);
	}

	public void GetPackageName(string pkname)
	{
		// 100 is the fallback code kept when no substring below matches.
		int tempvalue = 100;
		// The checks run in order and the first match wins. A name containing both "uc" and "mi"
		// maps to the UC code, and any name containing "mi" maps to the MI code before the
		// "nearme" and "wdj" checks are reached.
		if (pkname.Contains ("qihoo360")) {
			tempvalue = (int)ChannelTypeName.QIHU360Name;
		} else if (pkname.Contains ("baidu")) {
			tempvalue = (int)ChannelTypeName.BAIDUName;
		} else if (pkname.Contains ("uc")) {
			tempvalue = (int)ChannelTypeName.UCNmae;
		} else if (pkname.Contains ("downjoy")) {
			tempvalue = (int)ChannelTypeName.DownjoyName;
		} else if (pkname.Contains ("mi")) {
			tempvalue = (int)ChannelTypeName.MINmae;
		} else if (pkname.Contains ("nearme")) {
			tempvalue = (int)ChannelTypeName.NearmeName;
		} else if (pkname.Contains ("wdj")) {
			tempvalue = (int)ChannelTypeName.WDJName;
		}
		Updatego = true;

		PlayerPrefs.DeleteKey ("fightbackpackagename");
		PlayerPrefs.SetInt ("fightbackpackagename", tempvalue);
		MyNetCheck.channelcode = tempvalue;
		Debug.LogError ("登录成功后channel" + MyNetCheck.channelcode);
	}
	
	void LoginFaileMethod(string message)
	{
		// Only the exact string "1" sets the failure flag; any other message leaves it unchanged.
		if (message == "1")
			LogInFaile = true;
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
	}
	
	// The account switch reloads the splash, which loads the switched account.
	void OnLevelWasLoaded()
	{
		if (Application.loadedLevelName == "SplashScreen")
			StartCoroutine(CheckLoginResult());
	}

	// The signed-in account's data: its profile, tutorial, level progression and last level, then the main menu.
	IEnumerator CheckLoginResult()
	{
		// A zero-second wait still defers the loads to a later frame.
		yield return new WaitForSeconds(0);
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		// Each load is awaited in turn, so the next starts only after the previous one finishes.
		// The channel comes from PlayerPrefs and is 0 if GetPackageName never ran.
		yield return StartCoroutine(player.NetLoad(player.GetUserId, PlayerPrefs.GetInt("fightbackpackagename")));
		yield return StartCoroutine(SingletonBehaviour<TutorialManager>.Instance.DoDownLoad());
		yield return StartCoroutine(SingletonBehaviour<SaveData>.Instance.LoadLevelProgression());
		yield return StartCoroutine(SingletonBehaviour<SaveData>.Instance.LoadLastLevelPlayed());
		Application.LoadLevel("MainMenu");
	}
	
	IEnumerator WaitStartLogin()
	{
		// Waits one second after Start before asking the activity to log in.
		yield return new WaitForSeconds(1f);
		AndroidMethod("Login");
	}
}
