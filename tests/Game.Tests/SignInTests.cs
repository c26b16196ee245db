using System;
using UnityEngine;
using Xunit;

public class SignInTests : ServerTest
{
	public SignInTests(GameServerFixture server) : base(server) { }

	// The start's objects, signed in by the channel's login as the account that its setting names, up to the main menu.
	internal static CustomisationPlayer SignIn(string account)
	{
		// The variable is cleared in finally, so a failed wait for the menu doesn't leave it set
		// for later boots in the same process.
		Environment.SetEnvironmentVariable("CHANNEL_LOGIN_ACCOUNT", account);
		try
		{
			Boot.CreateBootObjects();
			Assert.True(RunUntil(() => Application.loadedLevelName == "MainMenu"));
		}
		finally { Environment.SetEnvironmentVariable("CHANNEL_LOGIN_ACCOUNT", null); }
		return CustomisationPlayer.GetPersistentInstance();
	}

	// The Java activity's account switch, then the splash's load up to the main menu.
	internal static void SwitchTo(string account)
	{
		// SendMessage reaches the handler by name on the object found as MyNetCheck, and one frame
		// later the splash scene must already be loaded.
		GameObject.Find("MyNetCheck").SendMessage("SwitchLoginMethod", account);
		Host.Frame();
		Assert.Equal("SplashScreen", Application.loadedLevelName);
		Assert.True(RunUntil(() => Application.loadedLevelName == "MainMenu"));
	}

	/// <summary>
	/// Gives null when the player, its saves or that style is absent, so waits can poll for a save
	/// to appear.
	/// </summary>
	string Saved(string id, string style) { return (string)server.Player(id)?["saves"]?[style]; }

	[Fact]
	public void SignedInPlayerEarnsOnTheLedgerAndEachSaveReachesTheAccountsServerCopy()
	{
		CustomisationPlayer player = SignIn("signer");
		Assert.Equal("signer", player.GetUserId);
		Earn(player, 40);
		Assert.Equal(40L, (long)server.Player("signer")["coin"]);
		// Taking the value before ForceSave means a copy already written at sign-in or by Earn
		// doesn't satisfy the wait.
		string before = Saved("signer", "GAME");
		player.ForceSave();
		Assert.True(RunUntil(() => Saved("signer", "GAME") != before));
	}

	[Fact]
	public void FirstSignInOfAnAccountWithNoCopyKeepsTheDevicesStars()
	{
		// Boots without a sign-in so the progression is written only to the device's prefs, and
		// the account "newcomer" has no server copy.
		Boot.CreateBootObjects();
		Host.Frame();
		// The 2 in this record is the star total that the sign-in later must keep.
		LevelProgressionData.Instance.SetFloorCompletionData(0, 0, 0, 0, new LevelProgressionData.FloorCompletionData(900L, 2, true, false, 40));
		SaveData.Instance.SaveLevelProgression();
		// Reset and ForgetFirstInstances make the next boot behave like a new process, so it reads
		// the saved prefs again.
		Host.Reset();
		ForgetFirstInstances();

		SignIn("newcomer");
		Assert.Equal(2, LevelProgressionData.Instance.GetTotalStarCount());
	}

	[Fact]
	public void SwitchShowsTheOtherAccountsProfileAndStarsAndSwitchingBackTheFirstsAgain()
	{
		CustomisationPlayer player = SignIn("first");
		Earn(player, 30);
		player.ForceSave();
		LevelProgressionData.Instance.SetFloorCompletionData(0, 0, 0, 0, new LevelProgressionData.FloorCompletionData(900L, 2, true, false, 40));
		SaveData.Instance.SaveLevelProgression();
		// This record must give floor 1 for tower (0, 0) once the first account is back, and -1
		// for the second account.
		LevelManager.Instance.LastLevelPlayedFromString("0,0,1,0,1");
		SaveData.Instance.SaveLastLevelPlayed();
		TutorialStage swipe = TutorialManager.Instance.tutorialStages[0];
		swipe.State = TutorialStage.Phase.Done;
		TutorialManager.Instance.ForceTutorialSave();
		// Waits for all four save styles to reach the first account's copy, with the tutorial one
		// showing the completed stage, so the switch can't run before they are stored.
		Assert.True(RunUntil(() => Saved("first", "GAME") != null && Saved("first", "LevelProgression") != null && Saved("first", "LastLevelPlayed") != null && Saved("first", "TUTORIAL_MANAGE").Contains("Completed|True")));

		SwitchTo("second");
		Assert.Equal((0, 0, TutorialStage.Phase.Inactive, -1), (player.GetCurrentCoins(), LevelProgressionData.Instance.GetTotalStarCount(), swipe.State, LevelManager.Instance.GetLastVisitedFloorForTower(0, 0)));

		SwitchTo("first");
		Assert.Equal((30, 2, TutorialStage.Phase.Done, 1), (player.GetCurrentCoins(), LevelProgressionData.Instance.GetTotalStarCount(), swipe.State, LevelManager.Instance.GetLastVisitedFloorForTower(0, 0)));
	}
}
