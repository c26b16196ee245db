/*
 * Keeps each floor's record in two collections keyed by the text "city,district,tower,floor":
 * completion data in a dictionary and unlocked floors in a set. Queries rebuild the key from the
 * four indices, and per-tower totals scan every key for the tower's prefix. ToSaveString and
 * FromSaveString turn both collections into one '|'-separated string and back, and
 * UpgradeLegacySaveData fills in missing stars from CustomisationMapData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// The player's progress through the towers: per floor (city, district, tower, floor, all
/// zero-based) whether it is unlocked and how it was completed. SaveData stores it.
/// </summary>
public class LevelProgressionData : SingletonBehaviour<LevelProgressionData>
{
	/// <summary>
	/// Stored as a value, so changing a copy returned by GetFloorCompletionData changes nothing
	/// until it is passed back to SetFloorCompletionData.
	/// </summary>
	public struct FloorCompletionData
	{
		public long HighScore;
		public int StarCount;
		public bool Completed;
		public bool BonusClaimed;
		public int BestTime;

		public FloorCompletionData(long highScore, int starCount, bool completed, bool bonusClaimed, int bestTime)
		{
			HighScore = highScore;
			StarCount = starCount;
			Completed = completed;
			BonusClaimed = bonusClaimed;
			BestTime = bestTime;
		}
	}

	/// <summary>
	/// Unlocked state is kept apart from completions, so a floor can be unlocked with no record.
	/// </summary>
	readonly Dictionary<string, FloorCompletionData> completions = new Dictionary<string, FloorCompletionData>();
	readonly HashSet<string> unlocked = new HashSet<string>();

	static string Key(int city, int district, int tower, int floor)
	{
		return city + "," + district + "," + tower + "," + floor;
	}

	/// <summary>
	/// The trailing comma keeps tower 1 from matching tower 12: "0,0,12,3" does not start with
	/// "0,0,1,".
	/// </summary>
	static bool InTower(string key, int city, int district, int tower)
	{
		return key.StartsWith(city + "," + district + "," + tower + ",", StringComparison.Ordinal);
	}

	public FloorCompletionData GetFloorCompletionData(int city, int district, int tower, int floor)
	{
		FloorCompletionData data;
		// A floor with no record gets the default struct: zero score, stars and time, not
		// completed, bonus unclaimed.
		completions.TryGetValue(Key(city, district, tower, floor), out data);
		return data;
	}

	/// <summary>A completed floor counts as unlocked too.</summary>
	public void SetFloorCompletionData(int city, int district, int tower, int floor, FloorCompletionData data)
	{
		completions[Key(city, district, tower, floor)] = data;
		if (data.Completed)
		{
			Unlock(city, district, tower, floor);
		}
	}

	public bool IsFloorCompleted(int city, int district, int tower, int floor)
	{
		return GetFloorCompletionData(city, district, tower, floor).Completed;
	}

	public void Unlock(int city, int district, int tower, int floor)
	{
		unlocked.Add(Key(city, district, tower, floor));
	}

	public bool IsUnlock(int city, int district, int tower, int floor)
	{
		return unlocked.Contains(Key(city, district, tower, floor));
	}

	public int GetUnlockedFloorCount(int city, int district, int tower)
	{
		int count = 0;
		foreach (string key in unlocked)
		{
			if (InTower(key, city, district, tower)) count++;
		}
		return count;
	}

	/// <summary>
	/// The first unlocked floor not yet completed, else the last unlocked one; false (floor 0) when
	/// the tower has none unlocked.
	/// </summary>
	public bool GetNextUnlockedFloorForTower(int district, int tower, out int floorIndex)
	{
		// Only city 0 is looked at, and only floor indices below the unlocked count are tried.
		// Example: floors 0 to 2 unlocked and 0 and 1 completed gives floor 2 and true; with all
		// three completed it also gives floor 2 and true.
		int count = GetUnlockedFloorCount(0, district, tower);
		for (floorIndex = 0; floorIndex < count; floorIndex++)
		{
			if (IsUnlock(0, district, tower, floorIndex) && !IsFloorCompleted(0, district, tower, floorIndex)) return true;
		}
		floorIndex = Math.Max(0, count - 1);
		return count > 0;
	}

	public int GetTowerStarCount(int city, int district, int tower)
	{
		int stars = 0;
		foreach (KeyValuePair<string, FloorCompletionData> pair in completions)
		{
			if (InTower(pair.Key, city, district, tower)) stars += pair.Value.StarCount;
		}
		return stars;
	}

	public int GetTotalStarCount()
	{
		int stars = 0;
		foreach (FloorCompletionData data in completions.Values) stars += data.StarCount;
		return stars;
	}

	/// <summary>The floors that CustomisationPlayer.CompleteFirstTwentyMinutes marks complete.</summary>
	public bool IsFirstTwentyMinutesCompleted()
	{
		return IsFloorCompleted(0, 0, 0, 3) && IsFloorCompleted(0, 0, 1, 0);
	}

	/// <summary>
	/// Floors saved before stars were stored (completed, a score, no stars) get their stars from
	/// the legacy score cutoffs of the floor's rating.
	/// </summary>
	public void UpgradeLegacySaveData()
	{
		CustomisationMapData map = CustomisationMapData.GetPersistentInstance();
		if (map == null) return;
		// Keys are copied first because the loop writes back into the dictionary, which would
		// break enumeration over it.
		foreach (string key in new List<string>(completions.Keys))
		{
			FloorCompletionData data = completions[key];
			if (!data.Completed || data.StarCount > 0 || data.HighScore <= 0) continue;
			string[] k = key.Split(',');
			// City is not passed; district, tower and floor from the key are made one-based for
			// the map data.
			CustomisationMapData.MapFloor floor = map.GetFloorData(int.Parse(k[1]) + 1, int.Parse(k[2]) + 1, int.Parse(k[3]) + 1);
			if (floor == null) continue;
			CustomisationMgr.FloorRatingData r = floor.floorData;
			// Example: with bad, average and great cutoffs of 1000, 2000 and 3000, a score of 2500
			// gives 2 stars and 800 gives 0.
			data.StarCount = data.HighScore >= r.legacyGreatScoreCutoff ? 3 : data.HighScore >= r.legacyAverageScoreCutoff ? 2 : data.HighScore >= r.legacyBadScoreCutoff ? 1 : 0;
			completions[key] = data;
		}
	}

	/// <summary>One "key=score,stars,completed,bonus,time" record per floor, then "U=" keys of unlocked floors.</summary>
	public string ToSaveString()
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, FloorCompletionData> p in completions)
		{
			FloorCompletionData d = p.Value;
			// Commas in the key become colons because commas separate the record's values, giving
			// for example "0:1:2:3=1500,2,1,0,45|".
			sb.Append(p.Key.Replace(',', ':')).Append('=').Append(d.HighScore).Append(',').Append(d.StarCount).Append(',')
				.Append(d.Completed ? 1 : 0).Append(',').Append(d.BonusClaimed ? 1 : 0).Append(',').Append(d.BestTime).Append('|');
		}
		foreach (string key in unlocked) sb.Append("U=").Append(key.Replace(',', ':')).Append('|');
		return sb.ToString();
	}

	public void FromSaveString(string text)
	{
		completions.Clear();
		unlocked.Clear();
		// Both collections are emptied first, so the text replaces all progress. Records without
		// exactly one '=' or without five values are skipped. A non-numeric value makes Parse
		// throw, and the records read before it are kept.
		foreach (string record in text.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = record.Split('=');
			if (kv.Length != 2) continue;
			if (kv[0] == "U")
			{
				unlocked.Add(kv[1].Replace(':', ','));
				continue;
			}
			string[] v = kv[1].Split(',');
			if (v.Length != 5) continue;
			completions[kv[0].Replace(':', ',')] = new FloorCompletionData(long.Parse(v[0], CultureInfo.InvariantCulture), int.Parse(v[1], CultureInfo.InvariantCulture), v[2] == "1", v[3] == "1", int.Parse(v[4], CultureInfo.InvariantCulture));
		}
	}
}
