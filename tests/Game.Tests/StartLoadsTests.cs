using UnityEngine;
using Xunit;

// Each start loads the device's copies at boot, then the account's after the sign-in.
public class StartLoadsTests : ServerTest
{
	public StartLoadsTests(GameServerFixture server) : base(server) { }

	// Endless wave 45 with a shotgun and dojo attack at level 2: 12 gold owed.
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
}
