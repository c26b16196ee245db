using UnityEngine;
using System;
using System.Collections;
using LitJson;

public class AndroidCallBack : MonoBehaviour {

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
		if (PlayerPrefs.GetString("fightbackuserid") == string.Empty) {
			AndroidStaticMethod.AndroidMethod ("UmengCount", 30);
		}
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
	}

	public static void AndroidMethod(string MethodName)
	{
		
	}

	public void GetPackageName(string pkname)
	{
		int tempvalue = 100;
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
		if (message == "1")
			LogInFaile = true;
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
	}
	
	IEnumerator CheckLoginResult()
	{
		yield return new WaitForSeconds(0);
	}
	
	IEnumerator WaitStartLogin()
	{
		yield return new WaitForSeconds(1f);
		AndroidMethod("Login");
	}
}
