/*
 * Exposes level statistics as read-only values for HUD display. The analytics object is fetched
 * once from the level manager in Awake. Counters then read from it, while score, elapsed time and
 * the hit flag come straight from the level and score singletons. When no analytics object was
 * obtained, the integer counters return 0 and the enemy strings return empty. Score, time and the
 * hit flag do no such check.
 */
using System;
using UnityEngine;

public class HUDStatTracker : MonoBehaviour
{
    private LevelAnalytics analytics;

	public HUDStatTracker()
    {
    }
	
    private void Awake()
	{
        // LevelManager.Instance must already exist when this component wakes. The reference is
        // never refreshed, so an analytics object swapped in later is not seen.
        analytics = LevelManager.Instance.Analytics;
    }
	
	public int NumCombos
	{
		get
		{
			if(analytics == null) return 0;
			return analytics.PlayerCombosComplete;
		}
	}
	
	public int HighestHitCount
	{
		get
		{
			if(analytics == null) return 0;
			return analytics.HighestCombo;
		}
	}
	
	public int NumGunKills
	{
		get
		{
			if(analytics == null) return 0;
			return analytics.EnemiesKilledByGun;
		}
	}
	
	public int NumPunches
	{
		get
		{
			if(analytics == null) return 0;
			return analytics.PlayerPunchesHit;
		}
	}
	
	public int NumKicks
	{
		get
		{
			if(analytics == null) return 0;
			return analytics.PlayerKicksHitTotal;
		}
	}
	
	public int NumEvades
	{
		get
		{
			if(analytics == null) return 0;
			return analytics.PlayerEvades;
		}
	}
	
	public string EnemiesKilledString
	{
		get
		{
			if(analytics == null) return string.Empty;
			// The total is recomputed on every read; for example, 3 kills in a level of 12 enemies
			// gives "3/12".
			return analytics.EnemiesKilled + "/" + LevelManager.Instance.CalculateTotalEnemiesInLevel();
		}
	}
	
	public string EnemiesKilledStringNoTotal
	{
		get 
		{
			if(analytics == null) return string.Empty;
			return analytics.EnemiesKilled.ToString();
		}
	}
	
	public string CurrentScore
	{
		get
		{
			// The cast drops the fraction before grouping, so 12345.7 shows as "12,345", using the
			// current culture's group separator.
			return string.Format("{0:n0}", (int)ScoreManager.Instance.CurrentScore);
		}
	}
	
	public string TimeElapsedString
	{
		get 
		{
			// don't like Strings.Format here as it causes the string to allocate. May not be a significant factor tho
			
			TimeSpan ts = TimeSpan.FromSeconds(LevelManager.Instance.LevelTime.ElapsedTime);
			// Only the minutes component is used, so hours are dropped: 3725 seconds (1h 2m 5s)
			// shows as "02:05".
			return string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
		}
	}
	
	public bool HasBeenHit
	{
		get
		{
			return LevelManager.Instance.WasPlayerHitThisLevel;			
		}
	}
}
