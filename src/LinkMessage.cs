/*
 * Handles phone-number sign-up for up to three announced activities. LinkMess01 to LinkMess03
 * store the chosen activity in a static id; after 0.1 seconds, five announcement objects are
 * hidden and the entry panel opens. ConfirmUrl reads the stored user id and activity id from
 * PlayerPrefs, URL-unescapes them and starts LinkConfirmUrl. LinkConfirmUrl posts a form and
 * switches to the confirm panel or the error panel. The back coroutines restore the announcement
 * objects after 0.45 seconds.
 */
using UnityEngine;
using System.Collections;

public class LinkMessage : MonoBehaviour
{
	private BoxCollider uilabelboxcollider;
	private UILabel uilabel;
	public GameObject[] isShowannouncementconment;
	//baoming interface
	public GameObject entrypanel;										//输入框
	public GameObject entrycomfirmpanel;								
	public GameObject entrybackpanel;									//Wrong back office interface
	public GameObject[] ErrorLable;										//错误返回的UI
	/// <summary>
	/// Static, so the selected activity is shared by all instances; while it is 0, ConfirmUrl
	/// matches no case and does nothing.
	/// </summary>
	private static int announceMentId=0;								//活动的ID
	//phone number sign up num
	public UILabel phoneid;												//报名电话号码的标签
	private string announceMentUrl="http://203.0.113.10/FightBack_server/title/active_enjoy.php";
	/// <summary>
	/// PlayerPrefs keys holding each activity's server id, indexed by announceMentId minus one.
	/// </summary>
	private string[] activityid=new string[3]{"announceMentoneid","announceMenttwoid","announceMentthreeid"};
	private string muserid;

	/// <summary>
	/// Has eight entries, so the stored fightbackpackagename must be 0 to 7 for ConfirmUrl's
	/// lookup.
	/// </summary>
	private string[] ChannleType = new string[]{"1001","2002","2003","2004","2005","2006","2007","2001"};
	private int channelcode=2;
	void Awake()
	{
		channelcode=PlayerPrefs.GetInt("fightbackpackagename");
	}
	void Start ()
	{
		Localization.instance.currentLanguage="French";
	}

	void Update ()
	{
	
	}

	void OnGUI()
	{
	}
	
	#region 内部方法
	public void LinkMess01()
	{
		announceMentId=1;
		StartCoroutine(ShowEntryPanel());
	}
	public void LinkMess02()
	{
		announceMentId=2;
		StartCoroutine(ShowEntryPanel());
	}
	public void LinkMess03()
	{
		announceMentId=3;
		StartCoroutine(ShowEntryPanel());
	}
	
	/// <summary>
	/// Gos the URL.
	/// Baoming platform------------------------
	/// </summary>
	public void ConfirmUrl()
	{
		muserid=PlayerPrefs.GetString("fightbackuserid");
		muserid=WWW.UnEscapeURL(muserid);
		channelcode=PlayerPrefs.GetInt("fightbackpackagename");
		switch(announceMentId){
		case 1:
			Debug.Log("This is one link");
			string urlStringID=PlayerPrefs.GetString(activityid[0]);
			urlStringID=ChangeEncode(urlStringID);
			Debug.Log(urlStringID);
			StartCoroutine(LinkConfirmUrl(urlStringID,phoneid.text,muserid,ChannleType[channelcode]));
			break;
		case 2:
			Debug.Log("This is two link");
			string urlStringID2=PlayerPrefs.GetString(activityid[1]);
			urlStringID2=ChangeEncode(urlStringID2);
			Debug.Log(urlStringID2);
			StartCoroutine(LinkConfirmUrl(urlStringID2,phoneid.text,muserid,ChannleType[channelcode]));
			break;
		case 3:
			Debug.Log("This is three link");
			string urlStringID3=PlayerPrefs.GetString(activityid[2]);
			urlStringID3=ChangeEncode(urlStringID3);
			Debug.Log(urlStringID3);
			StartCoroutine(LinkConfirmUrl(urlStringID3,phoneid.text,muserid,ChannleType[channelcode]));
			break;
		}
	}
	
	//Back
	public void BackPanelAnn()
	{
		StartCoroutine(CloseEntryPanel());
	}
	//Open the announcement page and shield the announcement
	IEnumerator ShowEntryPanel()
	{
		yield return new WaitForSeconds(0.1f);
		// isShowannouncementconment must hold at least five objects; every hide and restore loop
		// uses the same count.
		for(int i=0;i<5;i++)
		{
			isShowannouncementconment[i].SetActive(false);
		}
		entrypanel.SetActive(true);
	}

	IEnumerator CloseEntryPanel()
	{
		yield return new WaitForSeconds(0.45f);
		for(int i=0;i<5;i++)
		{
			isShowannouncementconment[i].SetActive(true);
		}
		entrypanel.SetActive(false);
	}
	IEnumerator LinkConfirmUrl(string id,string phoneid,string playerid,string channel)
	{
		// Numbers shorter than 11 characters are rejected locally and show the same error label as
		// a server refusal.
		if(phoneid.Length<11){
			Debug.LogError("手机号无效");
			StartCoroutine(FaileEntryPanel("NetRigth"));
			yield break;
		}
		WWWForm form = new WWWForm();
		form.AddField("id", id);
		form.AddField ("phonenum", phoneid);
		form.AddField ("playerid", playerid);
		form.AddField ("channel", channel);

		WWW www = new WWW (announceMentUrl, form);
		
		yield return www;
		if (www.error != null) {
			StartCoroutine(FaileEntryPanel("NetError"));
		}
		else if (www.isDone) {
			// The reply is compared as plain text; anything other than "10000" or "10001" leaves
			// the entry panel open.
			string result=www.text;
			Debug.Log(result);
			if(result=="10000"){
				Debug.Log("报名成功");
				StartCoroutine(SuccessEntryPanel());
			}
			else if(result=="10001"){
				Debug.Log("报名失败");
				StartCoroutine(FaileEntryPanel("NetRigth"));
			}
		}
	}
	//success back to UI and open the blind-------------
	IEnumerator SuccessEntryPanel()
	{
		yield return new WaitForSeconds(0.45f);
		entrycomfirmpanel.SetActive(true);
		entrypanel.SetActive(false);
	}
	//failure back to UI and open the blind-------------
	IEnumerator FaileEntryPanel(string netcode)
	{
		yield return new WaitForSeconds(0.45f);
		entrybackpanel.SetActive(true);
		entrypanel.SetActive(false);
		// ErrorLable[0] marks a refused sign-up and ErrorLable[1] a network error; only one of the
		// two is shown.
		switch(netcode){
		case "NetRigth":
			ErrorLable[0].SetActive(true);
			ErrorLable[1].SetActive(false);
			break;
		case "NetError":
			ErrorLable[0].SetActive(false);
			ErrorLable[1].SetActive(true);
			break;
		}
	}
	public IEnumerator FaileBackEntryPanel()
	{
		yield return new WaitForSeconds(0.45f);
		entrybackpanel.SetActive(false);
		for(int i=0;i<5;i++)
		{
			isShowannouncementconment[i].SetActive(true);
		}
	}
	//successful back to UI and open the blind-------------
	IEnumerator SuccessBackEntryPanel()
	{
		yield return new WaitForSeconds(0.45f);
		entrycomfirmpanel.SetActive(false);
		for(int i=0;i<5;i++)
		{
			isShowannouncementconment[i].SetActive(true);
		}
	}
	//work in android tips-----tip
	IEnumerator UnityAndroid(string message)
	{
		Debug.Log("wait unity android");
		yield return new WaitForSeconds(0.2f);
		// Calls the Java method UnityToast on the current Unity activity with the message, which
		// works only on Android.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("UnityToast",message);
		
	}
	#region Note
	private string ChangeEncode(string temp)
	{
		string tempstrings;
		tempstrings=temp;
		tempstrings=WWW.UnEscapeURL(tempstrings);
		return tempstrings;
	}
	#endregion
	#endregion
}
