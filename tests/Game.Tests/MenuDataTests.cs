/*
 * Each test starts a player against the game server fixture, builds the menu objects a scene would
 * hold and drives them with messages. The tests take the challenges screen through its claims,
 * each reward pack page through an unpaid and then a paid order, and saved progress through a
 * restart that reloads it. Screens and pages are built inactive and activated once their fields
 * are set, so their components start with everything in place.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The challenges screen after claims, the reward packs' pages and the endless-progress refund, from the start's objects.
public class MenuDataTests : ServerTest
{
	public MenuDataTests(GameServerFixture server) : base(server) { }

	[Fact]
	public void AllFourChallengesClaimedOneByOneLeaveTheScreenShowingOnlyWhatIsLeft()
	{
		CustomisationPlayer player = Start("claimer");
		ChallengeMgr challenges = ChallengeMgr.Instance;
		challenges.RequestChallengeMode();
		// Five kills, twenty attacks and five evades complete all three offered challenges before
		// the screen is shown.
		foreach ((GameplayEvent.Type type, int count) in new[] { (GameplayEvent.Type.Kill, 5), (GameplayEvent.Type.Attack, 20), (GameplayEvent.Type.Evade, 5) })
			for (int i = 0; i < count; i++) EventDistributor.Instance.RecieveEvent(new GameplayEvent(type));

		// The challenges screen, shown: its mediator with a claim button and a progress bar for each of the three slots.
		GameObject screen = new GameObject("Challenges");
		// Built inactive so the mediator and its buttons start only at SetActive(true), after
		// their fields are filled.
		screen.SetActive(false);
		FrontendChallengeMediator mediator = screen.AddComponent<FrontendChallengeMediator>();
		mediator.claimButtons = new FrontendChallengeClaimButton[3];
		mediator.progressBars = new HUDProgressBar[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject go = Child(screen, "Claim" + i);
			go.AddComponent<UIButton>();
			go.AddComponent<BoxCollider>();
			mediator.claimButtons[i] = go.AddComponent<FrontendChallengeClaimButton>();
			mediator.claimButtons[i].mediator = mediator;
			mediator.claimButtons[i].collectLabel = go.AddComponent<UILabel>();
			HUDProgressBar bar = Child(screen, "Progress" + i).AddComponent<HUDProgressBar>();
			bar.progressLabel = bar.gameObject.AddComponent<UILabel>();
			bar.progressBar = bar.gameObject.AddComponent<UISprite>();
			mediator.progressBars[i] = bar;
		}
		screen.SetActive(true);
		Host.Frame();
		// Each slot as shown: its progress, and "+" where its button offers a claim.
		string Shown() => string.Join(" ", Enumerable.Range(0, 3).Select(i =>
			mediator.progressBars[i].progressLabel.text + (mediator.claimButtons[i].GetComponent<UIButton>().isEnabled ? "+" : "")));
		void Claim(int slot)
		{
			Challenge claimed = challenges.GetChallengeByIndex(slot);
			mediator.claimButtons[slot].SendMessage("OnClick");
			// A claim counts once the claimed challenge is no longer active; the assert fails if
			// that never happens.
			Assert.True(RunUntil(() => !challenges.IsActiveChallenge(claimed)));
		}
		Assert.Equal("5/5+ 20/20+ 5/5+", Shown());

		Claim(0);
		// Claiming slot 0 puts a fresh 0/25 challenge there; claiming slot 1 then moves the last
		// challenge up and leaves slot 2 blank.
		Assert.Equal("0/25 20/20+ 5/5+", Shown());
		Claim(1);
		Assert.Equal("0/25 5/5+ ", Shown());
		Claim(1);
		Assert.Equal("0/25  ", Shown());
		for (int i = 0; i < 25; i++) EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Kill));
		// Twenty-five kills finish the new challenge, and claiming it leaves every slot empty.
		Assert.Equal("25/25+  ", Shown());
		Claim(0);
		Assert.Equal("  ", Shown());
		// The four claims pay 450 coins and 7 gold in all; a click on the now-empty slot adds
		// nothing.
		Assert.Equal((450, 7), (player.GetCurrentCoins(), player.GetCurrentGold()));
		mediator.claimButtons[0].SendMessage("OnClick");
		Host.Frames(30);
		Assert.Equal((450, 7), (player.GetCurrentCoins(), player.GetCurrentGold()));
	}

	// How much of a perk power the player holds, by the counter unityProps adds to.
	static int Held(CustomisationPlayer player, ugcfiveperks power)
	{
		// AddDamage and StaminaBig are read from their own properties; every other power goes
		// through GetFivePerks.
		return power == ugcfiveperks.AddDamage ? player.getsetTimesaAddDamage : power == ugcfiveperks.StaminaBig ? player.getsetStaminaBig : player.GetFivePerks(power);
	}

	static bool Owned(CustomisationPlayer player, CustomisationMgr mgr, equipmentItem item)
	{
		// A positive vest index means clothing and is checked first, then a positive tattoo index;
		// anything else is looked up as a weapon by its weapon index.
		return item.vestIndices > 0 ? player.IsGearOwned(mgr.allClothingItemTypes[item.vestIndices].uniqueTag, CustomisationPlayer.GearType.Clothing)
			: item.tatooindices > 0 ? player.IsGearOwned(mgr.allTattooItemTypes[item.tatooindices].uniqueTag, CustomisationPlayer.GearType.Tattoos)
			: player.IsWeaponOwned(mgr.allWeaponTypes[item.weaponindices].uniqueTag);
	}

	[Fact]
	public void EachRewardPackPageOpensAndItsPaidOrderGrantsItsRowOnce()
	{
		CustomisationPlayer player = Start("rewardpacks");
		CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();
		foreach ((string id, RewardPackageEnum layout) in new[] { ("chaozhiyouhui", RewardPackageEnum.OneEquipmentAndAttach),
			("smallPackage", RewardPackageEnum.smallpackage), ("MicaiVestPackage", RewardPackageEnum.OneVestAndProps),
			("stallonePackage", RewardPackageEnum.stallonePackage), ("staminapackage", RewardPackageEnum.StaminaPackage),
			("jishutongguan", RewardPackageEnum.jishutongguanPackage), ("tuhaopackage", RewardPackageEnum.tuhaoPackage) })
		{
			// The pack's page as the scene holds it: the cell prefabs, grids, layout objects, hero and buy button.
			GameObject go = new GameObject(id);
			go.SetActive(false);
			unityrewardSystem page = go.AddComponent<unityrewardSystem>();
			page.thisPackageUniqueID = id;
			page.equipmentItemPrefab = PurchaseTests.Cell<rewardEquipmentItem>();
			page.unityPrposPrefab = PurchaseTests.Cell<rewardpropsItem>();
			page.equipmentUigrid = new GameObject("Equipment");
			page.unityrposUigrid = new GameObject("Props");
			page.AllWeaponAttach = new GameObject("Attach");
			page.Package_bg = new GameObject("Bg");
			page.TuhaoPropsShow = new GameObject("Tuhao");
			page.weaponEquipper = new GameObject("Hero").AddComponent<FrontendCharacterWeaponEquipper>();
			page.weaponEquipper.gameObject.SetActive(false);
			page.weaponEquipper.dsoCreator = page.weaponEquipper.gameObject.AddComponent<DeviceSpecificObject>();
			page.buybutton = new GameObject("Buy");
			page.buybutton.AddComponent<BoxCollider>();
			GameObject owned = Child(page.buybutton, "ifown");
			go.SetActive(true);
			unityReawedPackage row = mgr.Unity_ALLRewardPacksges.Find(r => r.UniqueID == id);
			Assert.Equal(layout, page.PackageType);
			Assert.Equal((row.AllEquipmentItems.Count, row.allPropsInPackage.Count), (page.equipmentUigrid.transform.childCount, page.unityrposUigrid.transform.childCount));
			// Counts held before buying, in the pack's prop order, for the comparison after the
			// paid order.
			int[] held = row.allPropsInPackage.Select(p => Held(player, mgr.unity_AllPerkPowers[p.propsIndices].perksPower)).ToArray();

			// The first order goes out unpaid; only the second, sent after NextPurchaseAnswersPaid
			// is set, is paid, so each prop must rise by its prpsUseTimes exactly once.
			go.SendMessage("getRewardInPackage");
			Host.Frames(5);
			AndroidJavaObject.NextPurchaseAnswersPaid = true;
			go.SendMessage("getRewardInPackage");
			Host.Frames(5);
			Assert.All(row.AllEquipmentItems, item => Assert.True(Owned(player, mgr, item)));
			Assert.Equal(row.allPropsInPackage.Select((p, i) => held[i] + p.prpsUseTimes), row.allPropsInPackage.Select(p => Held(player, mgr.unity_AllPerkPowers[p.propsIndices].perksPower)));
			// After payment the owned marker shows and the buy button's collider is off.
			Assert.True(owned.activeSelf);
			Assert.False(page.buybutton.GetComponent<BoxCollider>().enabled);
		}
	}

	// Saves the player, then starts again from the start's objects on the same device.
	static CustomisationPlayer Restart(CustomisationPlayer player, string id)
	{
		player.ForceSave();
		Host.Reset();
		ForgetFirstInstances();
		player = Start(id);
		Host.Frames(5);
		return player;
	}

	[Fact]
	public void NewPlayersLaterProgressIsNeverRefunded()
	{
		CustomisationPlayer player = Start("newplayer");
		player.AcceptWeaponLevel("Shotgun", 0, "", true);
		// Three upgrades take the attack skill to level 2, part 0, as read back after the restart.
		for (int i = 0; i < 3; i++) player.UpgradeDojoSkill(CustomisationMgr.DojoSkillData.SkillType.Attack, out string swrveID);
		player.EndlessHighestLevel = 45;

		player = Restart(player, "newplayer");
		player.GetCurrentSkill(out int level, out int part, CustomisationMgr.DojoSkillData.SkillType.Attack);
		Assert.Equal((45, 2, 0, true), (player.EndlessHighestLevel, level, part, player.IsWeaponOwned("Shotgun")));
		// A new player's save with endless wave 45 is owed no refund.
		Assert.Equal(0, player.ReimbursementOutstandingGold);
	}

	[Fact]
	public void Version13SaveBelowDojoLevelTwoIsOfferedNoEndlessProgressRefundThenOrLater()
	{
		// A version 13 save string with a highest endless wave of 45 is put in the prefs before
		// Start loads the player.
		PlayerPrefs.SetString("CustomisationState", "Version|13|Coins|0|Gold|0|Weapon|Shotgun|0:0|0|||EndlessHighestWave|45|DojoSkills|1^2^1^1");
		CustomisationPlayer player = Start("belowdojo");
		Host.Frames(5);
		Assert.Equal((45, 0), (player.EndlessHighestLevel, player.ReimbursementOutstandingGold));

		player.UpgradeDojoSkill(CustomisationMgr.DojoSkillData.SkillType.Attack, out string swrveID);
		Assert.Equal("DJAP_2_0", swrveID);
		// Even after the dojo upgrade, saving and restarting leaves the outstanding refund at 0.
		player = Restart(player, "belowdojo");
		Assert.Equal(0, player.ReimbursementOutstandingGold);
	}
}
