/*
 * Tracks a player's total XP and derives the level, and progress within it, from a table of
 * cumulative XP thresholds indexed by level minus one. Level and progress are cached. The add
 * methods recompute them at once and queue one level-up notification per level gained. SetXPRaw
 * and Clear only invalidate the cache, so the next getter recomputes without notifications. The
 * level's backing field holds it XOR-ed with a key.
 */
using UnityEngine;
	

public class PlayerXPState
{
	private int currentXP;
	private int currentLevel = 1;

	private int[] xpToLevelTable;
	
	private float levelPropThrough;
	private bool cacheValid = false;
	private int mEncryptKey = 5215;

	private bool hasJustLeveled;

	/// <summary>
	/// A stored 0 is returned as is; any other stored value is decoded with the key, and the setter
	/// encodes with the same key.
	/// </summary>
	private int mcurrentLevel
	{
		get 
		{
			if (currentLevel == 0)
			{
				return currentLevel;
			}
			
			return currentLevel ^ mEncryptKey;
		}
		set
		{
			currentLevel = value ^= mEncryptKey;
		}
	}

	#region internal functions
	
	private void UpdateCache(bool hasXPChanged)
	{
		cacheValid = false;
		int lastLevel = mcurrentLevel;
		mcurrentLevel = CalculateLevelFromXP(currentXP, xpToLevelTable);
		if (hasXPChanged)
		{

			// Runs once per level gained. The button is looked up on each pass and a notification
			// is queued only if it exists, while hasJustLeveled is set either way.
			for (int i = mcurrentLevel - lastLevel; i > 0; i--)
			{
				Debug.Log("Queue level up");
				GameObject notificationObject = GameObject.Find("Button_LevelUp");
				if (notificationObject != null)
				{
					FrontendNotificationQueue notificationQueue = FrontendNotificationQueue.GetFromNotificationQueue();
					notificationQueue.AddNotificationTriggeredOnClick(notificationObject);
				}
				hasJustLeveled = true;
			}
		}
		
		levelPropThrough = CaclulateProportionThroughLevel();
		cacheValid = true;
	}
	
	/// <summary>
	/// The level is one plus the index of the first threshold above xpValue. Example with {100,
	/// 250, 500}: 120 XP gives 2, exactly 250 gives 3, and 500 or more gives 4, one past the table.
	/// </summary>
	private int CalculateLevelFromXP(int xpValue, int[] xpTable)
	{
		int i = 0;
		for (; i < xpTable.Length; i++)
		{
			if (xpTable[i] > xpValue)
			{
				break;
			}
		}
		return i+1;
	}
	
	/// <summary>
	/// Example with {100, 250, 500} at 120 XP: level 2 spans 100 to 250, so (120 - 100) / 150 is
	/// about 0.13. Beyond the last threshold it returns 1.
	/// </summary>
	private float CaclulateProportionThroughLevel()
	{
		int currentLevelIndex = mcurrentLevel-1;
		if (currentLevelIndex >= xpToLevelTable.Length)
		{
			return 1.0f;
		}
		
		int maxXPForLevel = xpToLevelTable[currentLevelIndex];
		int minXPForLevel = currentLevelIndex > 0 ? xpToLevelTable[currentLevelIndex-1] : 0;
		int xpDiffForLevel = maxXPForLevel - minXPForLevel;
		int currXPDiff = currentXP - minXPForLevel;
		
		float prop = currXPDiff / (float)xpDiffForLevel;
		return prop;
	}

	/// <summary>
	/// Compares against the XP still needed. At 120 XP in level 2 that is 130, so adding 130
	/// returns true.
	/// </summary>
	public bool WouldLevelUp(int addedXP)
	{
		int currentLevelIndex = GetCurrentLevel()-1;
		if (currentLevelIndex >= xpToLevelTable.Length)
		{
			return false;
		}
		
		int maxXPForLevel = xpToLevelTable[currentLevelIndex];
		int minXPForLevel = currentLevelIndex > 0 ? xpToLevelTable[currentLevelIndex-1] : 0;
		int xpDiffForLevel = maxXPForLevel - minXPForLevel;
		int currXPDiff = currentXP - minXPForLevel;

		// Would the added xp take us to this levels max xp, the next level's threshold?
		return addedXP >=  (xpDiffForLevel - currXPDiff);
	}
	#endregion

	#region public functions
	public PlayerXPState(int[] xpTable)
	{
		xpToLevelTable = xpTable;
	}
	
	public void AddXP(int xp)
	{
        AddXPNoLevelCutoff(xp);
	}
	
	public void ApplyXPPurchaseBonus(float purchaseXPBonus)
	{
		// Adds a fraction of the current total, rounded down: 1000 XP with 0.1 adds 100. A result
		// of 0 or less adds nothing.
		AddXPNoLevelCutoff(Mathf.FloorToInt(currentXP * purchaseXPBonus));
	}
	
	/// <summary>
	/// Caps the new total at one past the current level's threshold.
	/// </summary>
	private void AddXPWithLevelCutoff(int addedXP)
	{
		if (addedXP <= 0)
		{
			// don't support removing XP
			return;
		}
		
		int maxXPForPlayer = currentXP + addedXP;
		int maxLevel = GetCurrentLevel() - 1;
		int maxXPForMaxLevel = xpToLevelTable[maxLevel];

		if (maxXPForPlayer >= maxXPForMaxLevel)
		{
			currentXP = maxXPForMaxLevel + 1;
		}
		else
		{
			currentXP = maxXPForPlayer;
		}

		UpdateCache(true);
	}
	
	private void AddXPNoLevelCutoff(int addedXP)
	{
		if (addedXP <= 0)
		{
			// don't support removing XP
			return;
		}
		
		// Read before the XP changes, so the level-up count starts from the level held.
		GetCurrentLevel();
		int maxXPForPlayer = currentXP + addedXP;

		currentXP = maxXPForPlayer;

		UpdateCache(true);
	}
	
	public int GetCurrentLevel()
	{
		if (!cacheValid)
		{
			UpdateCache(false);
		}
		return mcurrentLevel;
	}
	
	public float GetPropToNextLevel()
	{
		if (!cacheValid)
		{
			UpdateCache(false);
		}
		return levelPropThrough;
	}
	
	public void SetXPRaw(int xp)
	{
		currentXP = xp;
		cacheValid = false;
	}
	
	public int GetXPRaw()
	{
		return currentXP;
	}
	
	public void Clear()
	{
		currentXP = 0;
		cacheValid = false;
	}
	
	public bool GetHasJustLeveled()
	{
		return hasJustLeveled;
	}
	
	public void ResetHasJustLeveled()
	{
		hasJustLeveled = false;
	}
	#endregion
}
