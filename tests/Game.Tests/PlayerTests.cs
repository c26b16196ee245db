/*
 * Unit tests of the player's customisation state (loadout, purchases, XP levels, perks and the
 * saved profile), run on the host without any menus. Catalogue first builds a small in-memory
 * catalogue. Player then creates a player that loads from the CustomisationState pref, so each
 * test sets that pref before calling Player to choose the starting profile. SaveText reads the
 * private save string by reflection and cuts out its timestamp, so a save and its reload can be
 * compared as text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayerTests : HostTest
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

	// Catalogue: a pistol (default) and a shotgun, one vest, a 30-minute cash perk and a 2-floor XP perk.
	static CustomisationMgr Catalogue()
	{
		CustomisationMgr mgr = new GameObject("CustomisationCentralStandalone").AddComponent<CustomisationMgr>();
		// Level thresholds: 100 XP reaches level 2 and 250 reaches level 3, as the XP tests check.
		mgr.xpToLevelTable = new[] { 100, 250 };
		foreach (var (tag, coins) in new[] { ("Pistol", 0), ("Shotgun", 300) })
		{
			mgr.allWeaponTypes.Add(new CustomisationMgr.WeaponType { uniqueTag = tag, coinPrice = coins, stats = new CustomisationMgr.WeaponStats(10, 1, 5, 3) });
		}
		mgr.allClothingItemTypes.Add(new CustomisationMgr.GearItem { uniqueTag = "Vest1", partTag = "Torso", durability = 5, shieldProtection = 2 });
		// Cash perk: x2 for 30 minutes in tower and endless modes. XP perk: x3 for two floors, in
		// tower mode only.
		mgr.allConsumableGroups.Add(Group(CustomisationMgr.ConsumedEffect.Multipler_Cash, new CustomisationMgr.ConsumableType { uniqueTag = "CASH2", multiplierValue = 2f, lifetimeMinutes = 30f, modeTags = new[] { "Tower", "Endless" } }));
		mgr.allConsumableGroups.Add(Group(CustomisationMgr.ConsumedEffect.Multipler_XP, new CustomisationMgr.ConsumableType { uniqueTag = "XP3", multiplierValue = 3f, lifetimeFloors = 2, modeTags = new[] { "Tower" } }));
		return mgr;
	}

	static CustomisationMgr.ConsumableGroup Group(CustomisationMgr.ConsumedEffect effect, CustomisationMgr.ConsumableType type)
	{
		CustomisationMgr.ConsumableGroup group = new CustomisationMgr.ConsumableGroup(effect, "", "");
		group.consumables.Add(type);
		return group;
	}

	static CustomisationPlayer Player()
	{
		// Drops earlier first-instance singletons, so the new player does not pick up the previous
		// test's state.
		ForgetFirstInstances();
		return NewPlayer(Loadout("Pistol", 1, "Black", "Vest1"));
	}

	static string SaveText(CustomisationPlayer player)
	{
		string text = (string)typeof(CustomisationPlayer).GetMethod("BuildSaveString", Any).Invoke(player, null);
		// Removes the TimeStamp field and its value, which differ between a save and its reload.
		return Regex.Replace(text, @"TimeStamp\|[^|]*\|", "");
	}

	[Fact]
	public void NewPlayerGetsTheDefaultLoadout()
	{
		Catalogue();
		CustomisationPlayer player = Player();

		Assert.True(player.IsWeaponEquipped("Pistol", 0));
		Assert.Equal(3, player.GetEquippedWeaponAmmo());
		Assert.Equal("Black", player.GetEquippedWeaponPattern("Pistol", 0));
		Assert.True(player.IsGearEquipped("Vest1", CustomisationPlayer.GearType.Clothing));
		Assert.Equal(5, player.GetEquippedVestDurability());
		Assert.Equal(1, player.GetCurrentLevel());
	}

	[Fact]
	public void BoughtWeaponIsChargedOwnedAndEquippedAndTooDearIsRefused()
	{
		Catalogue();
		// Starts with 500 coins and 2 gold; the flag on AttemptPurchase picks coins (true) or gold
		// (false).
		PlayerPrefs.SetString("CustomisationState", "Version|13|Coins|500|Gold|2");
		CustomisationPlayer player = Player();
		Assert.Equal(500, player.GetCurrentCoins());

		// 300 coins buy the shotgun, and accepting it then makes it owned and equipped.
		Assert.True(player.AttemptPurchase(300, true));
		Assert.True(player.AcceptWeaponLevel("Shotgun", 0, "", true));

		Assert.Equal(200, player.GetCurrentCoins());
		Assert.True(player.IsWeaponOwned("Shotgun"));
		Assert.True(player.IsWeaponEquipped("Shotgun"));
		Assert.True(player.HasMadeWeaponPurchase());
		// The 200 coins left cannot pay 300, and 2 gold cannot pay 3.
		Assert.False(player.AttemptPurchase(300, true));
		Assert.False(player.AttemptPurchase(3, false));
		Assert.Equal(200, player.GetCurrentCoins());
	}

	[Fact]
	public void CoinsAndGoldOf5162AreKeptAndSaved()
	{
		Catalogue();
		// 5462 - 300 and 5164 - 2 both leave 5162.
		PlayerPrefs.SetString("CustomisationState", "Version|13|Coins|5462|Gold|5164");
		CustomisationPlayer player = Player();
		Assert.True(player.AttemptPurchase(300, true));
		Assert.True(player.AttemptPurchase(2, false));
		Assert.Equal(5162, player.GetCurrentCoins());
		Assert.Equal(5162, player.GetCurrentGold());
		player.ForceSave();
		// Destroying the saved player and making a new one reloads it from prefs.
		UnityEngine.Object.DestroyImmediate(player.gameObject);

		player = Player();
		Assert.Equal(5162, player.GetCurrentCoins());
		Assert.Equal(5162, player.GetCurrentGold());
	}

	[Fact]
	public void EarnedCoinsAreNotAddedWhenTheServerCannotBeReached()
	{
		Catalogue();
		CustomisationPlayer player = Player();

		// With no server to answer, the earn ends in a net error and the balance stays at 0.
		player.AddCoinearn(50);
		Host.RunUntil(() => !player.ifConnecting);

		Assert.True(player.IFHaveErrorOnNet);
		Assert.NotEmpty(player.NETErrorMessage);
		Assert.Equal(0, player.GetCurrentCoins());
	}

	[Fact]
	public void XPCrossesALevel()
	{
		Catalogue();
		CustomisationPlayer player = Player();

		Assert.Equal(1, player.GetCurrentLevel());
		// At level 1, 99 XP falls short of the 100 threshold and 100 reaches it.
		Assert.False(player.GetWouldLevelUp(99));
		Assert.True(player.GetWouldLevelUp(100));
		player.AddXP(100);

		Assert.Equal(2, player.GetCurrentLevel());
		// The level-up is reported once and cleared by the first read.
		Assert.True(player.GetHasJustLeveled());
		Assert.False(player.GetHasJustLeveled());
	}

	[Fact]
	public void XPLoadedFromTheProfileCountsTowardsTheNextLevel()
	{
		Catalogue();
		// 90 XP from the profile plus 10 makes 100, the level-2 threshold.
		PlayerPrefs.SetString("CustomisationState", "Version|13|XP|90");
		CustomisationPlayer player = Player();
		Assert.True(player.GetWouldLevelUp(10));
		player.AddXP(10);
		Assert.True(player.GetHasJustLeveled());

		// Reloaded (as MyNetCheck reloads) at 260 XP, level 3: 5 more is no level-up.
		PlayerPrefs.SetString("CustomisationState", "Version|13|XP|260");
		// DoLoad reruns the load from the new pref; one frame lets the coroutine finish.
		player.StartCoroutine(player.DoLoad());
		Host.Frame();
		Assert.False(player.GetWouldLevelUp(5));
		player.AddXP(5);
		Assert.False(player.GetHasJustLeveled());
		Assert.Equal(3, player.GetCurrentLevel());
	}

	[Fact]
	public void TimedBuffAppliesUntilItExpiresAndFloorPerkLastsItsFloors()
	{
		CustomisationMgr mgr = Catalogue();
		CustomisationPlayer player = Player();
		player.AcceptBoughtConsumable(CustomisationMgr.ConsumedEffect.Multipler_Cash, mgr.allConsumableGroups[0].consumables[0]);
		player.AcceptBoughtConsumable(CustomisationMgr.ConsumedEffect.Multipler_XP, mgr.allConsumableGroups[1].consumables[0]);

		float xp, cash;
		player.DoPerksLoadout(LevelType.Campaign);
		player.AwardingFloorBonuses(out xp, out cash);
		Assert.Equal(2f, cash);
		Assert.Equal(3f, xp);

		// Backdating the cash buff's expiry ends it after one frame, while the floor perk keeps
		// running.
		player.GetTimeBasedBuffs()[0].expireTime = DateTime.UtcNow.AddSeconds(-1);
		Host.Frame(0.1f);
		player.DoPerksLoadout(LevelType.Campaign);
		player.AwardingFloorBonuses(out xp, out cash);
		Assert.Equal(1f, cash);
		Assert.Equal(3f, xp);

		// Third floor: the two loadouts before it used up the two-floor XP perk, so XP is back to
		// x1.
		player.DoPerksLoadout(LevelType.Campaign);
		player.AwardingFloorBonuses(out xp, out cash);
		Assert.Equal(1f, xp);
	}

	[Fact]
	public void EncryptedSaveReadsBackEqual()
	{
		CustomisationMgr mgr = Catalogue();
		PlayerPrefs.SetString("CustomisationState", "Version|13|Coins|500|Gold|2");
		CustomisationPlayer player = Player();
		player.AttemptPurchase(300, true);
		player.AcceptWeaponLevel("Shotgun", 0, "Red", true);
		player.AcceptWeaponAttachment("Shotgun", 0, "Scope");
		player.EquipWeaponAttachment("Shotgun", 0, "Scope");
		player.EquipWeapon("Pistol", 0);
		player.AcceptBoughtConsumable(CustomisationMgr.ConsumedEffect.Multipler_Cash, mgr.allConsumableGroups[0].consumables[0]);
		player.AcceptBoughtConsumable(CustomisationMgr.ConsumedEffect.Multipler_XP, mgr.allConsumableGroups[1].consumables[0]);
		player.AddXP(120);
		player.ForceSave();
		string saved = PlayerPrefs.GetString("CustomisationState");
		string expected = SaveText(player);
		UnityEngine.Object.DestroyImmediate(player.gameObject);

		// The stored pref is encrypted: it starts with the marker and does not show item names.
		Assert.StartsWith("Encrypted|", saved);
		Assert.DoesNotContain("Shotgun", saved);
		CustomisationPlayer loaded = Player();
		Assert.StartsWith("Version|13|", expected);
		// The decrypted reload rebuilds the same save text.
		Assert.Equal(expected, SaveText(loaded));
		Assert.True(loaded.IsWeaponAttachmentEquipped("Shotgun", 0, "Scope"));
		// 120 XP is past the 100 threshold, so the reloaded player is level 2.
		Assert.Equal(2, loaded.GetCurrentLevel());
	}

	[Fact]
	public void DamagedSaveIsRefused()
	{
		Catalogue();
		// Encrypted with the wrong key, so the load is refused and the player starts with
		// defaults.
		PlayerPrefs.SetString("CustomisationState", "Encrypted|" + SaveLoadEncryption.Encrypt("Version|13|Coins|500", "not the key", true));
		CustomisationPlayer player = Player();
		Assert.Equal(0, player.GetCurrentCoins());
		Assert.True(player.IsWeaponEquipped("Pistol"));

		// The catalogue is rebuilt before the second player is made.
		Catalogue();
		// An unknown version, 99, is refused as well.
		PlayerPrefs.SetString("CustomisationState", "Version|99|Coins|500");
		Assert.Equal(0, Player().GetCurrentCoins());
	}
}
