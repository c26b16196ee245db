using System.Collections;
using UnityEngine;

/// <summary>
/// Stores the level progression, the last level played and the intro movie flag in PlayerPrefs
/// (the first two load back at boot); holds the player's health save.
/// </summary>
public class SaveData : SingletonBehaviour<SaveData>
{
	const string LevelProgressionKey = "LevelProgression";
	const string LastLevelPlayedKey = "LastLevelPlayed";
	const string IntroMoviePlayedKey = "IntroMoviePlayed";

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

	/// <summary>At boot the saved progression and last level played come back, as the profile loads its own save.</summary>
	void Start()
	{
		StartCoroutine(LoadLevelProgression());
		StartCoroutine(LoadLastLevelPlayed());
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
	}

	public void SaveLastLevelPlayed()
	{
		PlayerPrefs.SetString(LastLevelPlayedKey, SingletonBehaviour<LevelManager>.Instance.LastLevelPlayedToString());
		PlayerPrefs.Save();
	}

	public IEnumerator LoadLastLevelPlayed()
	{
		SingletonBehaviour<LevelManager>.Instance.LastLevelPlayedFromString(PlayerPrefs.GetString(LastLevelPlayedKey, string.Empty));
		yield break;
	}

	public IEnumerator LoadLevelProgression()
	{
		SingletonBehaviour<LevelProgressionData>.Instance.FromSaveString(PlayerPrefs.GetString(LevelProgressionKey, string.Empty));
		yield break;
	}
}
