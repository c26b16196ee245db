using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's score: points (times the current multiplier), the player's run of hits that moves
/// the multiplier up (a hit taken resets both), and the bonuses picked up, with the enemy loot
/// tables that decide drops.
/// </summary>
public class ScoreManager : SingletonBehaviour<ScoreManager>
{
	public List<CustomisationMgr.EnemyLoot> KnownLootDrops = new List<CustomisationMgr.EnemyLoot>();
	public List<CustomisationMgr.ConsumableGroup> KnownFreeItems = new List<CustomisationMgr.ConsumableGroup>();

	public float[] MultiplierLevels = { 1f, 2f, 3f, 4f, 5f };
	public int HitsPerMultiplierLevel = 10;
	public int PointsPerKill = 100;

	public Action<float> ScoreAdded;
	public Action<float> ScoreReset;
	public Action<float> MultiplierIncreased;
	public Action<float> MultiplierReset;
	public Action<int> HitAdded;
	public Action<int> HitsReset;
	public HUDValuesUpdater hudUpdater;

	public float CurrentScore { get; private set; }
	public int CurrentTotalHitCount { get; private set; }
	public float CurrentMultiplier { get { return MultiplierLevels[multiplierLevel]; } }

	private int multiplierLevel;
	private PickupBonusCollection bonuses = new PickupBonusCollection();

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(OnGameplayEvent);
	}

	void OnLevelWasLoaded(int level)
	{
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(OnGameplayEvent);
	}

	void OnGameplayEvent(GameplayEvent e)
	{
		switch (e.type)
		{
			case GameplayEvent.Type.Kill:
				AddHit();
				AddScore(PointsPerKill);
				break;
			case GameplayEvent.Type.Attack:
				AddHit();
				break;
			case GameplayEvent.Type.HitInterrupt:
				ResetHits();
				break;
		}
	}

	public void AddScore(float points)
	{
		CurrentScore += points * CurrentMultiplier;
		if (ScoreAdded != null)
		{
			ScoreAdded(CurrentScore);
		}
	}

	public void AddHit()
	{
		CurrentTotalHitCount++;
		if (HitAdded != null)
		{
			HitAdded(CurrentTotalHitCount);
		}
		if (CurrentTotalHitCount % HitsPerMultiplierLevel == 0)
		{
			MoveToNextMultiplierLevel();
		}
	}

	public void MoveToNextMultiplierLevel()
	{
		if (multiplierLevel < MultiplierLevels.Length - 1)
		{
			multiplierLevel++;
			if (MultiplierIncreased != null)
			{
				MultiplierIncreased(CurrentMultiplier);
			}
		}
	}

	public void ResetHits()
	{
		CurrentTotalHitCount = 0;
		multiplierLevel = 0;
		if (HitsReset != null)
		{
			HitsReset(0);
		}
		if (MultiplierReset != null)
		{
			MultiplierReset(CurrentMultiplier);
		}
	}

	/// <summary>A new level: no score, hits or bonuses.</summary>
	public void ResetScore()
	{
		CurrentScore = 0f;
		bonuses = new PickupBonusCollection();
		ResetHits();
		if (ScoreReset != null)
		{
			ScoreReset(CurrentScore);
		}
	}

	public int GetTotalBonusType(PickupBonus.BonusType type) { return bonuses.GetTotalBonusType(type); }
	public int GetTotalBonusTypeCount(PickupBonus.BonusType type) { return bonuses.GetBonusTypeCount(type); }
	public void PurgeBonuses(PickupBonus.BonusType type) { bonuses.PurgeBonuses(type); }
	public List<CustomisationMgr.ConsumableType> GetAssignedBonusItems() { return bonuses.GetAssignedBonusItems(); }

	/// <summary>
	/// Keeps a collected bonus until the results screen pays it out, and shows it on the HUD.
	/// </summary>
	public void GivePickupBonus(PickupBonus bonus, GameObject pickup)
	{
		if (bonus == null)
		{
			return;
		}
		bonuses.AddBonus(bonus);
		if (bonus.awardType == PickupBonus.BonusType.Custom)
		{
			bonuses.AssignItemPickup(PickItemBagContents());
		}
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Pickup, pickup, bonus.awardValue));
		if (hudUpdater != null)
		{
			hudUpdater.PickupCollected(GetTotalBonusType(PickupBonus.BonusType.XP), GetTotalBonusType(PickupBonus.BonusType.Money),
				bonus.awardType == PickupBonus.BonusType.Money ? bonus.awardValue : 0, pickup);
		}
	}

	/// <summary>
	/// An item bag's contents: a free item drawn by its chance for the tier, which is the endless chain
	/// running (1 easy, 2 medium, 3 hard and its repeats; a tower floor counts as tier 1).
	/// </summary>
	CustomisationMgr.ConsumableType PickItemBagContents()
	{
		int tier = SingletonBehaviour<LevelManager>.Instance.EndlessChainsStarted;
		float roll = 0f;
		foreach (CustomisationMgr.ConsumableGroup group in KnownFreeItems)
		{
			group.consumables.ForEach(item => roll += ItemBagChance(item, tier));
		}
		roll = UnityEngine.Random.Range(0f, roll);
		foreach (CustomisationMgr.ConsumableGroup group in KnownFreeItems)
		{
			foreach (CustomisationMgr.ConsumableType item in group.consumables)
			{
				float chance = ItemBagChance(item, tier);
				if (chance > 0f && roll <= chance)
				{
					return item;
				}
				roll -= chance;
			}
		}
		return null;
	}

	static float ItemBagChance(CustomisationMgr.ConsumableType item, int tier)
	{
		return tier >= 3 ? item.itemBagChance_Tier3 : tier == 2 ? item.itemBagChance_Tier2 : item.itemBagChance_Tier1;
	}

	/// <summary>
	/// Rolls an enemy type's loot: nothing, its cash amount, or an item (some only in endless mode).
	/// </summary>
	public PickupBonus DetermineDropType(string enemyType)
	{
		CustomisationMgr.EnemyLoot loot = KnownLootDrops.Find(l => l.enemyType == enemyType);
		if (loot == null || UnityEngine.Random.Range(0, 100) >= loot.dropRate)
		{
			return null;
		}
		bool itemAllowed = !loot.itemEndlessModeOnly || SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Endless;
		int roll = UnityEngine.Random.Range(0, loot.cashChance + (itemAllowed ? loot.itemChance : 0));
		if (roll < loot.cashChance)
		{
			return new PickupBonus(PickupBonus.BonusType.Money, loot.baseCashAmount);
		}
		return new PickupBonus(PickupBonus.BonusType.Custom, null);
	}
}
