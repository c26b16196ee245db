using System;
using System.Collections;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Stores the level progression, the last level played and the intro movie flag in PlayerPrefs
/// (the first two load back at boot, and are kept per account on the game server beside the profile,
/// loaded from there after a sign-in); holds the player's health save.
/// </summary>
public class SaveData : SingletonBehaviour<SaveData>
{
	const string LevelProgressionKey = "LevelProgression";
	const string LastLevelPlayedKey = "LastLevelPlayed";
	const string IntroMoviePlayedKey = "IntroMoviePlayed";
	const string savelink = "http://203.0.113.10/FightBack_server/Game_data_sl/md5_save.php";
	const string loadlink = "http://203.0.113.10/FightBack_server/Game_data_sl/load_main.php";

	static PlayerSaveData playerSaveData;

	/// <summary>Loaded from its own PlayerPrefs key when first asked for.</summary>
	public static PlayerSaveData PlayerSaveData
	{
		get
		{
			if (playerSaveData == null)
			{
				playerSaveData = new PlayerSaveData();
				playerSaveData.Load();
			}
			return playerSaveData;
		}
	}

	/// <summary>At boot the saved progression and last level played come back, as the profile loads its own save
	/// (the device's copies; the account's come after the sign-in).</summary>
	void Start()
	{
		SingletonBehaviour<LevelProgressionData>.Instance.FromSaveString(PlayerPrefs.GetString(LevelProgressionKey, string.Empty));
		SingletonBehaviour<LevelManager>.Instance.LastLevelPlayedFromString(PlayerPrefs.GetString(LastLevelPlayedKey, string.Empty));
	}

	public bool IntroMoviePlayed
	{
		get { return PlayerPrefs.GetInt(IntroMoviePlayedKey, 0) == 1; }
	}

	public void SaveIntroMoviePlayed()
	{
		PlayerPrefs.SetInt(IntroMoviePlayedKey, 1);
		PlayerPrefs.Save();
	}

	public void SaveLevelProgression()
	{
		PlayerPrefs.SetString(LevelProgressionKey, SingletonBehaviour<LevelProgressionData>.Instance.ToSaveString());
		PlayerPrefs.Save();
		StartCoroutine(NetSave(LevelProgressionKey, PlayerPrefs.GetString(LevelProgressionKey)));
	}

	public void SaveLastLevelPlayed()
	{
		PlayerPrefs.SetString(LastLevelPlayedKey, SingletonBehaviour<LevelManager>.Instance.LastLevelPlayedToString());
		PlayerPrefs.Save();
		StartCoroutine(NetSave(LastLevelPlayedKey, PlayerPrefs.GetString(LastLevelPlayedKey)));
	}

	/// <summary>The signed-in account's copy from the game server (the device's is read at boot: read again here, after a
	/// switch, it would show the previous account's).</summary>
	public IEnumerator LoadLastLevelPlayed()
	{
		return NetLoad(LastLevelPlayedKey, data => { SingletonBehaviour<LevelManager>.Instance.LastLevelPlayedFromString(data); AndroidStaticMethod.FinshLoadLastLevel = true; });
	}

	/// <summary>The signed-in account's copy from the game server, as LoadLastLevelPlayed.</summary>
	public IEnumerator LoadLevelProgression()
	{
		return NetLoad(LevelProgressionKey, data => { SingletonBehaviour<LevelProgressionData>.Instance.FromSaveString(data); AndroidStaticMethod.FinshLoadLevel = true; });
	}

	// The account's copy under the given style, sent as the profile's NetSave sends it.
	IEnumerator NetSave(string style, string data)
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		string id = player.GetUserId, channel = player.GetChanel;
		string json = "{\"playerid\":\"" + id + "\",\"data\":\"" + data + "\",\"style\":\"" + style + "\",\"channel\":\"" + channel
			+ "\",\"key\":\"" + AndroidStaticMethod.MD5Encry(id + data + channel + id) + "\"}";
		WWW www = new WWW(savelink, Encoding.UTF8.GetBytes(json), new Hashtable());
		yield return www;
		if (www.error != null) Debug.Log(www.error);
	}

	IEnumerator NetLoad(string style, Action<string> apply)
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		WWWForm form = new WWWForm();
		form.AddField("playerid", player.GetUserId);
		form.AddField("channel", player.GetChanel);
		form.AddField("style", style);
		WWW www = new WWW(loadlink, form);
		yield return www;
		// An account with no copy keeps what shows: the device's at a first sign-in, the cleared one after a switch.
		string data = www.error == null ? JsonMapper.ToObject(www.text)["data"].ToString() : string.Empty;
		if (data != string.Empty) apply(data);
	}
}
