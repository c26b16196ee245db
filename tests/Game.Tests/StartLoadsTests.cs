using UnityEngine;
using Xunit;

// Each start loads the device's copies at boot, then the account's after the sign-in.
public class StartLoadsTests : ServerTest
{
	public StartLoadsTests(GameServerFixture server) : base(server) { }

	// Endless wave 45 with a shotgun and dojo attack at level 2: 12 gold owed.
	const string vests = "Version|11|Coins|100|Gold|1|Clothes|VEST_LVL_2|Clothes|VEST_LVL_1";
	const string owed = "Version|13|Coins|0|Gold|0|Weapon|Shotgun|0:0|0|||EndlessHighestWave|45|DojoSkills|2^0^1^0";
	const string copy = "{\"coin\":0,\"gold\":0,\"saves\":{\"GAME\":\"" + owed + "\"}}";

	[Fact]
	public void Version13SaveOnTheDeviceAndAsTheAccountsCopyIsOfferedItsRefundOnceAndPaidOnce()
	{
		using GameServerFixture own = new GameServerFixture("{\"players\":{\"owed\":" + copy + ",\"other\":" + copy + "}}");
		PlayerPrefs.SetString("CustomisationState", owed);
		CustomisationPlayer player = SignInTests.SignIn("owed");
		ReimbursementContainer screen = new GameObject("Reimbursement").AddComponent<ReimbursementContainer>();
		Assert.Equal(12, screen.OutstandingGold);

		screen.AwardReimbursement();
		Assert.True(RunUntil(() => player.GetCurrentGold() == 12));
		player.ForceSave();
		Assert.True(RunUntil(() => own.Save("owed", "GAME") != owed));
		Assert.Equal(12, (int)own.Player("owed")["gold"]);
		// Another account's copy owing the same is offered its own 12: what this account was paid isn't that one's.
		SignInTests.SwitchTo("other");
		Assert.Equal(12, player.ReimbursementOutstandingGold);

		Host.Reset();
		ForgetFirstInstances();
		player = SignInTests.SignIn("owed");
		Assert.Equal((12, 0), (player.GetCurrentGold(), player.ReimbursementOutstandingGold));
	}

	[Fact]
	public void AStartWithNoSignInHidesNoneOfTheAccountsRefundsAtTheNext()
	{
		// The device's default profile, saved by a start whose sign-in failed, marks every refund received.
		using GameServerFixture own = new GameServerFixture("{\"players\":{\"owed\":" + copy + "}}");
		Boot.CreateBootObjects();
		Host.RunSeconds(3f);
		Host.Reset();
		ForgetFirstInstances();
		Assert.Equal(12, SignInTests.SignIn("owed").ReimbursementOutstandingGold);
	}

	[Fact]
	public void SignInBringsBackEveryTowersLastFloorFromTheAccountsCopyAndTheLoadsSaveNothing()
	{
		// The account's copy: last played Tower1_2's floor 2, Tower1_1 left at floor 3; the device holds an older record.
		using GameServerFixture own = new GameServerFixture("{\"players\":{\"climber\":{\"coin\":0,\"gold\":0,\"saves\":{\"LastLevelPlayed\":\"0,1,2,0,3,2\"}}}}");
		PlayerPrefs.SetString("fightbackuserid", "climber");
		PlayerPrefs.SetString("LastLevelPlayed", "0,0,1,0,1,-1");
		SignInTests.SignIn("climber");
		Assert.Equal((3, 2), (LevelManager.Instance.GetLastVisitedFloorForTower(0, 0), LevelManager.Instance.GetLastVisitedFloorForTower(0, 1)));
		Assert.Equal("0,1,2,0,3,2", own.Save("climber", "LastLevelPlayed"));
	}

	static string Account(string save) { return "{\"coin\":0,\"gold\":0,\"saves\":{\"GAME\":\"" + save + "\"}}"; }

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AVestRefundFromTheDevicesLoadIsInTheWalletAndOnTheLedgerOnceAfterTheAccountsCopyLoads(bool idStored)
	{
		// An old install's save, on the device and as the account's copy: two vests, 1,500 coins and 3 gold back. The
		// device's load pays it (added back after the copy sets the wallet), or with no user id stored yet has it refused
		// by the ledger, and the copy's load pays it.
		using GameServerFixture own = new GameServerFixture("{\"players\":{\"vests\":" + Account(vests) + "}}");
		PlayerPrefs.SetString("CustomisationState", vests);
		if (idStored) PlayerPrefs.SetString("fightbackuserid", "vests");
		CustomisationPlayer player = SignInTests.SignIn("vests");
		Assert.True(RunUntil(() => (int)own.Player("vests")["gold"] == 3));
		Assert.Equal((1600, 4, 1500), (player.GetCurrentCoins(), player.GetCurrentGold(), (int)own.Player("vests")["coin"]));

		Host.Reset();
		ForgetFirstInstances();
		player = SignInTests.SignIn("vests");
		Host.RunSeconds(1f);
		Assert.Equal((1600, 4, 1500, 3), (player.GetCurrentCoins(), player.GetCurrentGold(), (int)own.Player("vests")["coin"], (int)own.Player("vests")["gold"]));
	}

	[Fact]
	public void WithdrawnPerksStayHeldUntilTheirRefundIsAwarded()
	{
		// Two permanent perks (3 and 8 gold, paid at once), a tattoo perk (3 gold), an endless perk's third level (5,000
		// coins), endless progress (12 gold), and the double XP perk that is still sold.
		const string perks = "Version|13|Coins|100|Gold|0|Weapon|Shotgun|0:0|0|||PermanentBuff|SU_WPN_DUR|PermanentBuff|SU_XP_BONUS" +
			"|Tattoo|Tattoo_Dragon|1|01/01/2030 00:00:00^60^TTO_BAG_RATE|TemporaryBuff|Waves|1|1|PRK_BAG_CONTENTS_3" +
			"|TemporaryBuff|Floors|3|3|SU_XP_X2|EndlessHighestWave|45|DojoSkills|2^0^1^0";
		using GameServerFixture own = new GameServerFixture("{\"players\":{\"perks\":" + Account(perks) + "}}");
		PlayerPrefs.SetString("CustomisationState", perks);
		PlayerPrefs.SetString("fightbackuserid", "perks");
		CustomisationMgr.ConsumableType doubleXP;
		CustomisationMgr.ConsumableGroup group;
		CustomisationPlayer player = SignInTests.SignIn("perks");
		CustomisationMgr.GetFromCustomisationCentral().FindConsumableTypeAndGroup("SU_XP_X2", out doubleXP, out group);
		Assert.True(RunUntil(() => (int)own.Player("perks")["gold"] == 11));
		Assert.Equal((100, 11, 5000, 15), (player.GetCurrentCoins(), player.GetCurrentGold(), player.ReimbursementOutstandingCoins, player.ReimbursementOutstandingGold));

		// Left before the award: the next start offers it again, and pays the permanent perks no second time.
		Host.Reset();
		ForgetFirstInstances();
		player = SignInTests.SignIn("perks");
		Host.RunSeconds(1f);
		Assert.Equal((100, 11, 5000, 15), (player.GetCurrentCoins(), player.GetCurrentGold(), player.ReimbursementOutstandingCoins, player.ReimbursementOutstandingGold));
		ReimbursementContainer screen = new GameObject("Reimbursement").AddComponent<ReimbursementContainer>();
		screen.AwardReimbursement();
		Assert.True(RunUntil(() => player.GetCurrentCoins() == 5100 && player.GetCurrentGold() == 26));
		Assert.Equal((5000, 26), ((int)own.Player("perks")["coin"], (int)own.Player("perks")["gold"]));
		Assert.True(player.HasTemporaryUpgrade(group.effect, doubleXP));

		Host.Reset();
		ForgetFirstInstances();
		player = SignInTests.SignIn("perks");
		Host.RunSeconds(1f);
		Assert.Equal((5100, 26, 0, 0), (player.GetCurrentCoins(), player.GetCurrentGold(), player.ReimbursementOutstandingCoins, player.ReimbursementOutstandingGold));
		Assert.Equal((5000, 26), ((int)own.Player("perks")["coin"], (int)own.Player("perks")["gold"]));
		Assert.True(player.HasTemporaryUpgrade(group.effect, doubleXP));
	}
}
