using System.Reflection;
using UnityEngine;
using Xunit;

public class CatalogueTests : HostTest
{
	/// <summary>
	/// Boots the catalogue as start/ does: CustomisationMgr on "CustomisationCentralStandalone", filled
	/// from the catalogue data before it wakes, and CustomisationMapData. Both keep a static "first
	/// instance" flag for the whole run, which a fresh Host has to forget.
	/// </summary>
	public static CustomisationMgr BootCatalogue()
	{
		GameObject central = new GameObject("CustomisationCentralStandalone");
		central.SetActive(false);
		CustomisationMgr mgr = central.AddComponent<CustomisationMgr>();
		CustomisationLoader.Load(mgr);
		central.SetActive(true);
		new GameObject("CustomisationMapData").AddComponent<CustomisationMapData>();
		Host.Frame(0f);
		return mgr;
	}

	[Fact]
	public void CatalogueLoadsAtBootWithWeaponLevelsTowersFloorsAndXPTable()
	{
		BootCatalogue();
		CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();

		Assert.True(mgr.FindWeaponType("m16", out CustomisationMgr.WeaponType m16));
		Assert.Equal(45, m16.GetStats(2).firePower);
		Assert.Equal(40, m16.maxStats.cooldownSeconds);
		Assert.Equal(5, m16.GetAttachmentStats("M16_Scope", 0).firePower);
		Assert.Equal(300, mgr.xpToLevelTable[2]);

		CustomisationMapData map = CustomisationMapData.GetPersistentInstance();
		CustomisationMapData.MapFloor floor = map.GetFloorData(1, 1, 2);
		Assert.Equal(1500, floor.floorData.greatScoreCutoff);
		Assert.Equal(150, floor.floorBounty);
		Assert.Equal(3, map.GetStarRequirementForTower(1, 2));
		Assert.Equal(400, map.GetTenStaminaPrice().GetAmount());
		Assert.True(mgr.FindConsumableTypeAndGroup("SU_AMMO_M16", out CustomisationMgr.ConsumableType ammo, out CustomisationMgr.ConsumableGroup group));
		Assert.Equal(CustomisationMgr.ConsumedEffect.Ammo, group.effect);
		Assert.Equal("M16", ammo.weaponName);
	}

	[Fact]
	public void AFloorBeyondTheTowersRewardRowsHasNoBounty()
	{
		CustomisationMgr mgr = BootCatalogue();
		Assert.Null(mgr.GetStarBounty(1, 1, 99));
		Assert.Equal(0, mgr.GetFloorBounty(1, 1, 99, true, false));
	}

	[Fact]
	public void StarsAndUnlocksAddUpAcrossTowersAndSurviveSaveAndLoad()
	{
		LevelProgressionData progress = SingletonBehaviour<LevelProgressionData>.Instance;
		progress.SetFloorCompletionData(0, 0, 0, 0, new LevelProgressionData.FloorCompletionData(900L, 2, true, false, 40));
		progress.SetFloorCompletionData(0, 0, 1, 0, new LevelProgressionData.FloorCompletionData(2500L, 3, true, true, 70));
		progress.Unlock(0, 0, 0, 1);
		SingletonBehaviour<SaveData>.Instance.SaveLevelProgression();
		Object.DestroyImmediate(progress.gameObject);

		LevelProgressionData loaded = SingletonBehaviour<LevelProgressionData>.Instance;
		Assert.NotSame(progress, loaded);
		new GameObject("SaveData").AddComponent<SaveData>(); // a restart: its Start reads the device's copy
		Host.Frame();
		Assert.Equal(5, loaded.GetTotalStarCount());
		Assert.Equal(2, loaded.GetTowerStarCount(0, 0, 0));
		Assert.True(loaded.GetFloorCompletionData(0, 0, 1, 0).BonusClaimed);
		Assert.True(loaded.GetNextUnlockedFloorForTower(0, 0, out int next));
		Assert.Equal(1, next);
		Assert.False(loaded.IsFirstTwentyMinutesCompleted());
	}
}
