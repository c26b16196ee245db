/*
 * Drives the front-end menus through whole flows inside a hosted game loop, each test building its
 * own scene objects and then checking what the player state and saves hold afterwards. Boot builds
 * the shared base: the catalogue, a player under a chosen id, progression with its save component,
 * and the menu bridge. It then runs one frame so their start-up code has run before a test touches
 * them. Time moves only through Host.Frame, Frames, RunSeconds and RunUntil. Coin payouts arrive
 * later than the click that causes them, so tests poll with RunUntil until the balance changes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : ServerTest
{
	/// <summary>
	/// Covers public and private, static and instance members, so XP can read a private field by
	/// reflection.
	/// </summary>
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

	public MenuTests(GameServerFixture server) : base(server) { }

	// The boot objects the menus rest on: catalogue, player (signed in as id), progression with its save, and "MenuBridge".
	static CustomisationPlayer Boot(string id)
	{
		// The catalogue is booted through CatalogueTests, so these tests share its setup.
		CatalogueTests.BootCatalogue();
		// Each test passes its own id here, which keeps its player apart from the other tests'
		// players.
		PlayerPrefs.SetString("fightbackuserid", id);
		GameObject state = new GameObject("CustomisationPlayerState");
		// Deactivating first holds back the component's Awake until characterNames is set, and
		// SetActive(true) then runs Awake with the names in place.
		state.SetActive(false);
		CustomisationPlayer player = state.AddComponent<CustomisationPlayer>();
		player.characterNames = (CharacterNameContainer)Resources.Load("CharacterNames", typeof(CharacterNameContainer));
		state.SetActive(true);
		GameObject saves = new GameObject("SaveData");
		saves.AddComponent<LevelProgressionData>();
		saves.AddComponent<SaveData>();
		// Keeps the save object alive across the scene loads that the reward-flow test makes.
		UnityEngine.Object.DontDestroyOnLoad(saves);
		new GameObject("MenuBridge").AddComponent<FrontendMenuBridge>();
		// One frame lets the new components run Start before the caller uses the player.
		Host.Frame();
		return player;
	}

	/// <summary>
	/// Internal so other test classes can compare a player's raw XP before and after an award.
	/// </summary>
	internal static int XP(CustomisationPlayer player) { return ((PlayerXPState)typeof(CustomisationPlayer).GetField("playerXPState", Any).GetValue(player)).GetXPRaw(); }

	/// <summary>
	/// Builds an object with a named UILabel child; the money counter test later finds that child
	/// by name to read the amount shown.
	/// </summary>
	static GameObject Labelled(string name, string labelChild)
	{
		GameObject go = new GameObject(name);
		new GameObject(labelChild).AddComponent<UILabel>().transform.parent = go.transform;
		return go;
	}

	[Fact]
	public void FinishedFloorGoesThroughTheBridgeToTheRewardScreenWhichPaysSavesAndUnlocks()
	{
		CustomisationPlayer player = Boot("floor");
		int coins = player.GetCurrentCoins(), xp = XP(player);
		FrontendRewardMediator mediator = null;
		FrontendRewardMoneyCounterUpper counter = null;
		FrontendRewardXP xpReward = null;
		GameObject done = null;
		// Supplies what each scene needs as it loads: the floor scene gets a level whose only flow
		// is a one-second delay, and the main menu gets the reward screen's mediator, money
		// counter, XP award and Done button.
		Action<string> scenes = name =>
		{
			if (name == "Tower1_1Floor2")
			{
				FlowToDelayParameters delay = ScriptableObject.CreateInstance<FlowToDelayParameters>();
				delay.DelayDuration = 1f;
				new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { delay };
			}
			if (name == "MainMenu")
			{
				mediator = new GameObject("CustomisationCentral").AddComponent<FrontendRewardMediator>();
				mediator.floorFinalScoreLabel = new GameObject("Total").AddComponent<UILabel>();
				new GameObject("Button_JumpToFloorComplete");
				counter = Labelled("FloorMoney", "Label_STAT_CASHAMOUNT").AddComponent<FrontendRewardMoneyCounterUpper>();
				counter.displayValue = FrontendRewardMediator.SubtotalType.FloorMoney;
				counter.lastOfWhat = FrontendRewardMediator.WhatFinished.FloorCount;
				counter.moneyLerper = new IntLerper();
				xpReward = new GameObject("XP").AddComponent<FrontendRewardXP>();
				done = new GameObject("Done");
				done.AddComponent<PlayMakerFSM>();
				done.AddComponent<FrontendRewardScreenDoneButton>();
			}
		};
		// The hook is removed in finally, so later tests' scene loads are not rigged even when an
		// assertion fails.
		Host.SceneLoading += scenes;
		try
		{
			LevelManager levels = LevelManager.Instance;
			// Indices are zero-based: floor index 1 is the card's floor 2, the progression checks'
			// (0, 0, 0, 1) and GetFloorData's (1, 1, 2).
			Assert.True(levels.LoadLevel(0, 0, 1, false));
			Host.Frame();
			ScoreManager.Instance.AddScore(1000);
			// 1.5 seconds outlasts the one-second delay flow, so the level has ended by the
			// IsLevelRunning check.
			Host.RunSeconds(1.5f);
			Assert.False(levels.IsLevelRunning);
			levels.LoadMainMenu();
			// Three frames for the main menu scene to load and for the hook's objects to start.
			Host.Frames(3);
		}
		finally { Host.SceneLoading -= scenes; }
		FrontendReportCard card = mediator.GetReportCard();
		// A score of 1000 on this floor gives a successful card for floor 2 with two stars.
		Assert.Equal((FrontendReportCard.Result.Success, 2, 1000, 2), (card.result, card.floor, card.score, card.scoreStarCount));

		CustomisationMapData.MapFloor floor = CustomisationMapData.GetPersistentInstance().GetFloorData(1, 1, 2);
		// Expected payout is the floor bounty plus the star bounty at the card's star count, 2.
		int total = floor.floorBounty + floor.starBounty[2];
		// The click starts the counter's count-up; two seconds let it reach the floor bounty and
		// the mediator's total.
		counter.SendMessage("OnClick");
		Host.RunSeconds(2f);
		// Both labels put the same prefix before the amount.
		Assert.Equal("[FFFFFF]{[-]" + floor.floorBounty, counter.transform.Find("Label_STAT_CASHAMOUNT").GetComponent<UILabel>().text);
		Assert.Equal("[FFFFFF]{[-]" + total, mediator.floorFinalScoreLabel.text);
		xpReward.AwardXP();
		Host.Frame();
		Assert.Equal(xp + 60, XP(player));

		done.SendMessage("OnClick");
		// The coins arrive after the click, so the test waits for the balance to change before
		// checking the amount.
		Assert.True(RunUntil(() => player.GetCurrentCoins() != coins));
		Assert.Equal(coins + total, player.GetCurrentCoins());
		// Two more frames let the progression be saved before it is thrown away.
		Host.Frames(2);
		LevelProgressionData saved = LevelProgressionData.Instance;
		// Destroying the live progression and building a fresh one makes the checks below read
		// what was stored, not what was in memory.
		UnityEngine.Object.DestroyImmediate(saved);
		LevelProgressionData loaded = new GameObject("Loaded").AddComponent<LevelProgressionData>();
		new GameObject("SaveData").AddComponent<SaveData>(); // a restart: its Start reads the device's copy
		Host.Frame();
		// Floor index 1 is completed with its bonus claimed, and that completion unlocked floor
		// index 2.
		Assert.True(loaded.GetFloorCompletionData(0, 0, 0, 1).BonusClaimed);
		Assert.True(loaded.IsFloorCompleted(0, 0, 0, 1));
		Assert.True(loaded.IsUnlock(0, 0, 0, 2));
	}

	[Fact]
	public void MapShowsTheTowersStarsTheTotalAndPicksTheLatestUnlockedTower()
	{
		Boot("map");
		LevelProgressionData progress = LevelProgressionData.Instance;
		// Three floors: two in the first tower with 2 and 3 stars, and one in the second tower
		// with 1 star.
		progress.SetFloorCompletionData(0, 0, 0, 0, new LevelProgressionData.FloorCompletionData(900L, 2, true, true, 40));
		progress.SetFloorCompletionData(0, 0, 0, 1, new LevelProgressionData.FloorCompletionData(2500L, 3, true, true, 70));
		progress.SetFloorCompletionData(0, 0, 1, 0, new LevelProgressionData.FloorCompletionData(100L, 1, true, false, 90));
		progress.Unlock(0, 0, 0, 0);
		progress.Unlock(0, 0, 1, 0);
		DistrictParameters district = ScriptableObject.CreateInstance<DistrictParameters>();
		FrontendMapDistrictInfo districtInfo = new GameObject("District1").AddComponent<FrontendMapDistrictInfo>();
		districtInfo.districtParam = district;
		List<FrontendMapTowerInfo> towers = new List<FrontendMapTowerInfo>();
		foreach (string name in new[] { "Tower1_1", "Tower1_2" })
		{
			GameObject go = new GameObject(name);
			// Inactive while its fields are set, so the tower's Awake sees its district and
			// parameters.
			go.SetActive(false);
			FrontendMapTowerInfo tower = go.AddComponent<FrontendMapTowerInfo>();
			tower.district = districtInfo;
			tower.towerParameters = (TowerParameters)Resources.Load("Towers/" + name, typeof(TowerParameters));
			go.SetActive(true);
			towers.Add(tower);
		}
		districtInfo.towers = towers.ToArray();
		UILabel total = new GameObject("Crowns").AddComponent<UILabel>();
		total.gameObject.AddComponent<FrontendStarCount>();
		Host.Frame();

		// 5 is the first tower's 2 + 3 stars.
		Assert.Equal("5/10", towers[0].StarTotalString);
		// 6 counts the stars across both towers: 2 + 3 + 1.
		Assert.Equal("}6", total.text);
		// The second tower counts as the latest because its first floor was unlocked as well.
		Assert.Same(towers[1], new GameObject("Map").AddComponent<FrontendWorldMapManager>().GetLatestTowerByDistrict(districtInfo));
	}

	[Fact]
	public void CompletedChallengeIsClaimedFromTheChallengesScreenAndPaidOnce()
	{
		PlayerPrefs.SetString("fightbackuserid", "challenger");
		// Uses the game's own boot objects, from which the player and challenge manager are taken
		// below.
		global::Boot.CreateBootObjects();
		Host.Frame();
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		ChallengeMgr challenges = ChallengeMgr.Instance;
		challenges.RequestChallengeMode();
		Challenge challenge = challenges.GetChallengeByIndex(0);
		// Five kill events complete challenge 0, which the progress bar should then show as 5/5.
		for (int i = 0; i < 5; i++) EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Kill));
		Assert.True(challenge.Completed);

		// The challenges screen, shown: its mediator with the first challenge's claim button and progress bar.
		GameObject screen = new GameObject("Challenges");
		// Built inactive and shown only at the end, so the mediator starts with its claim button
		// and bar already wired.
		screen.SetActive(false);
		FrontendChallengeMediator mediator = screen.AddComponent<FrontendChallengeMediator>();
		GameObject go = new GameObject("Claim");
		go.transform.parent = screen.transform;
		go.AddComponent<UIButton>();
		go.AddComponent<BoxCollider>();
		FrontendChallengeClaimButton claim = go.AddComponent<FrontendChallengeClaimButton>();
		claim.mediator = mediator;
		claim.collectLabel = go.AddComponent<UILabel>();
		HUDProgressBar bar = new GameObject("Progress").AddComponent<HUDProgressBar>();
		bar.transform.parent = screen.transform;
		bar.progressLabel = bar.gameObject.AddComponent<UILabel>();
		bar.progressBar = bar.gameObject.AddComponent<UISprite>();
		mediator.claimButtons = new[] { claim };
		mediator.progressBars = new[] { bar };
		screen.SetActive(true);
		Host.Frame();
		Assert.Equal(("5/5", 1f), (bar.progressLabel.text, bar.progressBar.fillAmount));
		int coins = player.GetCurrentCoins();

		go.SendMessage("OnClick");
		// The 250-coin reward arrives after the click, so the test waits for the balance to
		// change.
		Assert.True(RunUntil(() => player.GetCurrentCoins() != coins));
		Host.Frames(2);
		Assert.Equal(coins + 250, player.GetCurrentCoins());
		// A claimed challenge leaves the active set, and slot 0 shows its replacement's progress
		// from zero.
		Assert.False(challenges.IsActiveChallenge(challenge));
		Assert.Equal("0/" + challenges.GetChallengeByIndex(0).SuccessesRequired, bar.progressLabel.text);
		// A second click followed by 30 frames changes nothing, so the reward is paid once.
		go.SendMessage("OnClick");
		Host.Frames(30);
		Assert.Equal(coins + 250, player.GetCurrentCoins());
	}

	[Fact]
	public void EndlessResultsAwardTheBonusBagsOnceAndKeepTheBestWave()
	{
		CustomisationPlayer player = Boot("endless");
		// A best wave of 30 on both the player and the friend record; the run that died at wave 12
		// must not lower either.
		player.EndlessHighestLevel = 30;
		FriendTrackerProxy.Instance.GetLocalUser().maxEndless = 30;
		int coins = player.GetCurrentCoins(), xp = XP(player);
		FrontendEndlessReportCard card = new FrontendEndlessReportCard { Status = FrontendEndlessReportCard.EndlessStatus.Died, WaveReached = 12 };
		// Two bonus bags, worth 400 cash and 20 XP, which should be paid as exactly those amounts.
		card.BonusBags.Add(new CustomisationMgr.ConsumableType { slot = "Bonus_Cash01", multiplierValue = 400f });
		card.BonusBags.Add(new CustomisationMgr.ConsumableType { slot = "Bonus_XP01", multiplierValue = 20f });
		// The card is handed to the menu bridge before the resolver exists, so the resolver has to
		// find it there.
		FrontendMenuBridge.GetPersistentMenuBridge().RequestEndlessCompleteScreen(card);
		FrontendEndlessResultsResolver results = new GameObject("EndlessResults").AddComponent<FrontendEndlessResultsResolver>();
		Host.Frame();

		results.AwardEverything();
		Assert.True(RunUntil(() => card.Collected && player.GetCurrentCoins() != coins));
		Assert.Equal(coins + 400, player.GetCurrentCoins());
		Assert.False(player.IFHaveErrorOnNet); // no cash bags: no cash call for the ledger to refuse
		Assert.Equal(xp + 20, XP(player));
		Assert.Equal(30, player.EndlessHighestLevel);
		Assert.Equal(30, FriendTrackerProxy.Instance.GetLocalUser().maxEndless);
		// A second award of the same card pays nothing more.
		results.AwardEverything();
		Host.Frames(30);
		Assert.Equal(coins + 400, player.GetCurrentCoins());

		// A new card reaching wave 41 beats 30 and raises both records.
		FrontendEndlessReportCard best = new FrontendEndlessReportCard { WaveReached = 41 };
		results.SetReportCard(best);
		results.AwardEverything();
		Assert.True(RunUntil(() => best.Collected));
		Assert.Equal(41, player.EndlessHighestLevel);
		Assert.Equal(41, FriendTrackerProxy.Instance.GetLocalUser().maxEndless);
	}

	[Fact]
	public void LevelButtonWithTooLittleStaminaShowsTheStaminaFailPanel()
	{
		Boot("stamina");
		// Zero arcade stamina, so the first click must fail.
		PlayerPrefs.SetInt("StaminaArcade", 0);
		UIPanel failPanel = new GameObject("StaminaFail").AddComponent<UIPanel>();
		failPanel.gameObject.SetActive(false);
		GameObject load = new GameObject("LoadLevel");
		// The success action's target starts inactive; seeing it active is how a passed gate
		// shows.
		load.SetActive(false);
		GameObject go = new GameObject("Button_Fight");
		FrontendStaminaConditionAction gate = go.AddComponent<FrontendStaminaConditionAction>();
		gate.staminaFailPanel = failPanel;
		gate.onSuccess = new[] { new NeededAction { target = load } };
		Host.Frame();

		go.SendMessage("OnClick");
		Host.Frames(2);
		Assert.True(failPanel.gameObject.activeSelf);
		Assert.False(load.activeSelf);

		failPanel.gameObject.SetActive(false);
		// One point of stamina is enough for the second click to pass.
		StaminaBridge.Instance.AddStamina(1);
		go.SendMessage("OnClick");
		Host.Frames(2);
		Assert.True(load.activeSelf);
		Assert.False(failPanel.gameObject.activeSelf);
	}
}
