/*
 * Holds one player's progress and writes two views of it: lifetime, with the name and maxima, and
 * weekly endless, with wave, kills, perks and update time. Each view can be written either as JSON
 * through MiniJSON or as a URL query string. The last-week fields, the gift flags and
 * serverTimestamp are written by neither view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One player's progress as kept by the progress service: lifetime maxima (zero-based district, tower,
/// floor), this and last week's endless results, the daily gifts waiting and the server's time.
/// </summary>
[Serializable]
public class FriendProgressItem
{
	public string playerID;
	public string idProvider;
	public string Name;
	public Texture ProfileImage;

	public int maxDistrict;
	public int maxTower;
	public int maxFloor;
	public int maxEndless;

	public int weeklyEndless;
	public int weeklyEndlessEnemiesKilled;
	public int weeklyEndlessPerksUsed;
	public DateTime weeklyEndlessSubmitTimestamp;
	public int lastWeeklyEndless;
	public int lastWeeklyEndlessEnemiesKilled;
	public int lastWeeklyEndlessPerksUsed;
	public DateTime lastWeeklyEndlessSubmitTimestamp;

	public bool gift1Waiting;
	public bool gift2Waiting;
	public bool gift3Waiting;
	public DateTime serverTimestamp;

	/// <summary>
	/// Sets only identity; all progress counts start at 0 and the timestamps at their default.
	/// </summary>
	public FriendProgressItem(string id, string network, string name)
	{
		playerID = id;
		idProvider = network;
		Name = name;
	}

	/// <summary>e.g. "fb:1234", the id the progress service keys players by.</summary>
	public string PlayerIDWithNetwork
	{
		get { return idProvider + ":" + playerID; }
	}

	Dictionary<string, object> Lifetime()
	{
		// A null Name is sent as an empty string, while the maxima go out as numbers.
		return new Dictionary<string, object> { { "PlayerName", Name ?? "" }, { "MaxDistrict", maxDistrict }, { "MaxTower", maxTower }, { "MaxFloor", maxFloor }, { "MaxEndless", maxEndless } };
	}

	Dictionary<string, object> Weekly()
	{
		// The "s" format gives yyyy-MM-ddTHH:mm:ss with no time-zone suffix, independent of
		// culture.
		return new Dictionary<string, object> { { "MaxEndless", weeklyEndless }, { "EnemiesKilled", weeklyEndlessEnemiesKilled }, { "PerksUsed", weeklyEndlessPerksUsed },
			{ "UpdatedAt", weeklyEndlessSubmitTimestamp.ToString("s", CultureInfo.InvariantCulture) } };
	}

	static string ToPostData(Dictionary<string, object> values)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, object> kv in values)
		{
			pairs.Add(kv.Key + "=" + WWW.EscapeURL(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}
		// The leading '?' lets the result be appended straight to a URL, for example
		// ?MaxEndless=7&EnemiesKilled=40.
		return "?" + string.Join("&", pairs.ToArray());
	}

	public string SerializeToJSON() { return MiniJSON.Json.Serialize(Lifetime()); }
	public string SerializeWeeklyInfoToJSON() { return MiniJSON.Json.Serialize(Weekly()); }
	public string SerializeToPostData() { return ToPostData(Lifetime()); }
	public string SerializeWeeklyInfoToPostData() { return ToPostData(Weekly()); }
}
