/*
 * Keeps a visit count for each node and an upgraded flag, stored as JSON and as a bool string
 * under two PlayerPrefs keys. Awake reads the user id and channel index, attaches LoadTrust to the
 * callback delegate, and loads the local data; every visit saves again at once. The WaitLoad
 * coroutine posts to the load endpoint and, if a reply arrives within three seconds, passes its
 * data through the delegate to LoadTrust, which replaces the counts the same way Load does. Both
 * load paths run the one-time upgrade from the old save format and then save.
 */
#define NT_NOT_GOLDMASTER

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using Prime31;  // For JSON
using LitJson;

public class IGMSaveData : MonoBehaviour
{
	private const string SaveDataKey = "IGMState";
	private const string UpgradedSaveDataKey = "IGMStateUpgraded";
	private string muserid;
	private IGMSaveTutorialDate igmsavetutorialdata;
	private string savelink = "http://203.0.113.10/FightBack_server/Game_data_sl/md5_save.php";
	private string loadlink = "http://203.0.113.10/FightBack_server/Game_data_sl/load_main.php";
	/// <summary>
	/// channelcode indexes this eight-entry array, so the stored package pref must hold 0 to 7.
	/// </summary>
	private String[] ChannleType = {"1001","2002","2003","2004","2005","2006","2007","2001"};
	private int channelcode = 2;

	/// <summary>
	/// Callback type for data loaded from the server; Awake attaches LoadTrust to it.
	/// </summary>
	private delegate void IGMSaveTutorialDate(string data,string upgraded);//回调函数

	void Awake()
	{
		channelcode = PlayerPrefs.GetInt("fightbackpackagename");
		muserid = PlayerPrefs.GetString ("fightbackuserid");
		muserid = WWW.UnEscapeURL (muserid);
		igmsavetutorialdata += LoadTrust;
		Load ();
	}

	private Dictionary<string, int> nodeFrequencies = new Dictionary<string, int>();
	private bool hasUpgradedSaveData;

	/// <summary>
	/// An existing node gains exactly one visit whatever numVisits is; numVisits only sets the
	/// starting count of a new node. Calling VisitIGMNode("A", 3) twice gives 3, then 4.
	/// </summary>
	public void VisitIGMNode(string nodeId, int numVisits = 1)
	{
		if(nodeFrequencies.ContainsKey(nodeId))
		{
			nodeFrequencies[nodeId]++;
		}
		else
		{
			nodeFrequencies.Add(nodeId, numVisits);
		}
		
		// Each visit writes PlayerPrefs straight away.
		Save();
	}
	
	public bool HasIGMNodeBeenVisitedBefore(string nodeId)
	{
		return nodeFrequencies.ContainsKey(nodeId);
	}
	
	public int GetNumberOfNodeVisits(string nodeId)
	{
		if(nodeFrequencies.ContainsKey(nodeId))
		{
			return nodeFrequencies[nodeId];
		}
		return 0;
	}
	
	/// <summary>
	/// A node never visited counts 0 and so is a multiple of anything; 6 visits with multiple 3
	/// gives true. multiple must not be 0, since integer % 0 throws.
	/// </summary>
	public bool IsNumberOfNodeVisitsAMultiple(string nodeId, int multiple)
	{
		return GetNumberOfNodeVisits(nodeId) % multiple == 0;
	}

	public void Save ()
	{
		// Only the counts go into the JSON; the flag is stored apart as the text "True" or
		// "False", which bool.Parse reads back in Load.
		string saveStr = Prime31.Json.jsonEncode(nodeFrequencies);
		PlayerPrefs.SetString( SaveDataKey, saveStr );
		PlayerPrefs.SetString( UpgradedSaveDataKey, hasUpgradedSaveData.ToString() );

	}
 	/// <summary>
 	/// Coroutine that re-reads the user id and channel index, then posts a hand-built JSON body;
 	/// the hash key is computed over the user id, the escaped data, the channel code and the user
 	/// id again. The response is not examined.
 	/// </summary>
 	private IEnumerator WaitSave(string data,string hasupgradesavedata)
	{
		Hashtable headers = new Hashtable();
		headers.Add("Contend-Type","application/x-www-form-urlencoded");
		muserid = PlayerPrefs.GetString ("fightbackuserid");
		muserid = WWW.UnEscapeURL (muserid);
		channelcode = PlayerPrefs.GetInt("fightbackpackagename");
		string urldata = WWW.EscapeURL (data);
		string keys = muserid + urldata + ChannleType[channelcode]+ muserid;
		keys = AndroidStaticMethod.MD5Encry (keys);
		string resultkey = "{\"playerid\":\""+muserid+"\",\"data\":\""+urldata+"\",\"style\":\"TUTORIAL_CHECK\",\"upgraded\":\""+hasupgradesavedata+"\",\"channel\":\""+ChannleType[channelcode]+"\",\"key\":\""+keys+"\"}";
		byte[] bs = System.Text.Encoding.UTF8.GetBytes(resultkey);
		using(WWW www = new WWW(savelink,bs,headers)){
			yield return www;
		}
	}

	public void Load ()
	{
		// When the stored string does not decode to a dictionary, the counts already in memory are
		// kept.
		string saveStr = PlayerPrefs.GetString(SaveDataKey, string.Empty);
		var tmp = Prime31.Json.jsonDecode(saveStr) as IDictionary;
		if(tmp != null)
		{
			nodeFrequencies = new Dictionary<string, int>();
			foreach(var key in tmp.Keys)
			{
				// Null values are skipped; the rest pass through Convert.ToInt32, so a number
				// decoded as 3.0 becomes 3.
				if(tmp[key] != null)
				{
					nodeFrequencies.Add((string)key, Convert.ToInt32(tmp[key]));
				}
			}
		}
		
		string upgradedSaveStr = PlayerPrefs.GetString(UpgradedSaveDataKey);
		// An empty or missing flag leaves hasUpgradedSaveData as it is; any other text must be
		// "True" or "False" (case-insensitive), or bool.Parse throws.
		if( upgradedSaveStr != string.Empty )
		{
			hasUpgradedSaveData = bool.Parse( PlayerPrefs.GetString(UpgradedSaveDataKey) );
		}
		
		// The upgrade runs before this Save so the flag it sets is written out; the VisitIGMNode
		// calls inside it each save while the flag is still false.
		UpgradeSavedData();
		
		Save();
	}

	/// <summary>
	/// Polls once per frame and gives up quietly after an error or three real-time seconds, leaving
	/// the locally loaded data in place. On success it reads the "data" and "upgraded" fields of
	/// the reply and sets the tutorial manager's download flag.
	/// </summary>
	public IEnumerator WaitLoad()
	{
		muserid = PlayerPrefs.GetString ("fightbackuserid");
		muserid = WWW.UnEscapeURL (muserid);
		channelcode = PlayerPrefs.GetInt ("fightbackpackagename");
		WWWForm form = new WWWForm ();
		form.AddField ("playerid",muserid);
		form.AddField ("channel",ChannleType[channelcode]);
		form.AddField ("style","TUTORIAL_CHECK");
		WWW www = new WWW (loadlink,form);
		float startTime = Time.realtimeSinceStartup;
		while(true)
		{
			if(www.error != null || Time.realtimeSinceStartup - startTime > 3)
			{
				break;
			}
			else if(www.error == null && www.isDone)
			{
				JsonData jd = JsonMapper.ToObject(www.text);
				string data = jd["data"].ToString();
				string upgraded = jd["upgraded"].ToString();
				CheckLoadTrust(data,upgraded);
				SingletonBehaviour<TutorialManager>.Instance.ifsuccessdownloadtutorial2 = (true);
				break;
			}
			yield return null;
		}
	}
	/// <summary>
	/// Goes through the delegate so the handler attached in Awake receives the data; nothing
	/// happens when none is attached.
	/// </summary>
	private void CheckLoadTrust(string data,string upgraded)
	{
		if(igmsavetutorialdata != null)
		{
			igmsavetutorialdata(data,upgraded);
		}
	}

	private void LoadTrust(string saveStrdata,string upgraded)
	{
		// The data is unescaped before decoding, matching the EscapeURL applied to data in
		// WaitSave.
		string saveStr = WWW.UnEscapeURL (saveStrdata);
		var tmp = Prime31.Json.jsonDecode(saveStr) as IDictionary;
		if(tmp != null)
		{
			nodeFrequencies = new Dictionary<string, int>();
			foreach(var key in tmp.Keys)
			{
				if(tmp[key] != null)
				{
					nodeFrequencies.Add((string)key, Convert.ToInt32(tmp[key]));
				}
			}
		}
		string upgradedSaveStr = upgraded;
		if( upgradedSaveStr != string.Empty )
		{
			hasUpgradedSaveData = bool.Parse( upgraded );
		}
		
		UpgradeSavedData();
		
		Save();
	}

	/// <summary>
	/// The old-format conversion runs only while the flag is false; afterwards it stays true until
	/// Clear resets it.
	/// </summary>
	private void UpgradeSavedData()
	{
		if(!hasUpgradedSaveData)
		{
			IGMUtils.UpgradeOldSaveData(this);
			
			hasUpgradedSaveData = true;
		}
	}
	
	/// <summary>
	/// Clear empties the counts key, but the upgraded key keeps its old text until the next Save
	/// writes the flag.
	/// </summary>
	public void Clear ()
	{
		nodeFrequencies.Clear();
		hasUpgradedSaveData = false;
		PlayerPrefs.SetString( SaveDataKey, string.Empty );
	}
	
	private void OnDestroy()
	{
	}

	private void OnApplicationPause( bool didPause )
	{
	}
}
