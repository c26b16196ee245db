/*
 * Helpers here build what a floor scene needs (a player, waves of one enemy prefab, bonus bags, an
 * endless runner) and hand it to Play as a handler that runs when the named scene loads. KillAll
 * and TapAt then fight through simulated touches. Each test boots the start objects, plays a tower
 * floor or the endless floor and checks what the run leaves behind: enemy scale-up, report cards,
 * loot in the score, objectives and challenges, stars and unlocks, a perk's uses, and progress
 * read back after a restart.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Runs from the start's boot objects and the shipped data: endless mode, enemy scale-up, loot,
// objectives and challenges, tower unlocks and progress kept over a restart.
public class LevelRunTests : HostTest
{
	// The floor scene's player: 20 health, a 100-damage punch that reaches 10 units, and the shipped dead state.
	internal static PlayerController Player()
	{
		GameObject go = new GameObject("Player");
		go.tag = "Player";
		// The object stays inactive while its components are added, so their Awake and OnEnable
		// wait until the parameters below are set and run at SetActive(true).
		go.SetActive(false);
		go.AddComponent<CombatHealth>().MaxHealth = 20f;
		PlayerController player = go.AddComponent<PlayerController>();
		player.Parameters = ScriptableObject.CreateInstance<PlayerParameters>();
		player.Parameters.MaxTargetDistance = 10f;
		player.Parameters.NormalState = ScriptableObject.CreateInstance<PlayerState>();
		player.Parameters.NormalState.Attacks = CombatTests.Attacks(CombatTests.Attack(100f, 10f));
		// Only the dead state comes from the shipped parameters asset; the rest of the player is
		// built here.
		player.Parameters.DeadState = Resources.Load<PlayerParameters>("Parameters/Player/PlayerParameters").DeadState;
		go.AddComponent<PlayerStrikeReceiver>();
		go.SetActive(true);
		return player;
	}

	internal static FlowToLinearWaveParameters Wave(GameObject enemy, int count = 1)
	{
		FlowToLinearWaveParameters wave = ScriptableObject.CreateInstance<FlowToLinearWaveParameters>();
		wave.Enemies = new List<GameObject>();
		// The same prefab is listed count times, and MaxEnemiesOnscreen equals count, so the whole
		// wave may be on screen together.
		for (int i = 0; i < count; i++) wave.Enemies.Add(enemy);
		wave.MaxEnemiesOnscreen = count;
		return wave;
	}

	// A tower floor's scene: the player and one wave of enemies standing still, each carrying a bonus bag
	// when bags is set.
	static Action<string> FloorScene(string sceneName, int enemies, bool bags = false)
	{
		return name =>
		{
			// Other scenes loading during the same Play pass through untouched.
			if (name != sceneName) return;
			Player();
			GameObject enemy = CombatTests.EnemyPrefab("BrokenWheel", null); // named as its loot row
			if (bags) enemy.GetComponent<EnemyController>().Pickup = BonusBag();
			new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { Wave(enemy, enemies) };
		};
	}

	// The bonus bag an enemy prefab carries: a cash or an item bag, each with its sparkle, no lifetimes.
	internal static PickupSetDef BonusBag()
	{
		PickupDef_Bonus bonus = ScriptableObject.CreateInstance<PickupDef_Bonus>();
		bonus.bonusCashPrefab = new GameObject("CashBag");
		bonus.particleEffect_Cash = new CombatEffectData { EffectPrefab = new GameObject("Sparkle") };
		bonus.bonusItemPrefab = new GameObject("ItemBag");
		bonus.particleEffect_Item = new CombatEffectData { EffectPrefab = new GameObject("Sparkle") };
		PickupSetDef set = ScriptableObject.CreateInstance<PickupSetDef>();
		// The three fields are not public, so reflection sets them; a misspelt name makes GetField
		// return null and SetValue throw. The empty arrays give the bag no lifetime objects.
		foreach ((string field, object value) in new (string, object)[] { ("pickupDef", bonus), ("lifetime_Discard", new PickupLifetimeObject[0]), ("lifetime_Destroy", new PickupLifetimeObject[0]) })
			typeof(PickupSetDef).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(set, value);
		return set;
	}

	// The endless floor's HUD and its runner: the easy, medium and hard chains' waves, each chain with a short vending
	// machine break and cutscene between waves; enemies scale up by the steps every scalePerWave waves.
	internal static FlowEndlessRunnerParameters EndlessRunner(List<FlowParameters> easy, List<FlowParameters> medium, List<FlowParameters> hard, int scalePerWave, float healthStep, float damageStep)
	{
		HUDUpdates hud = new GameObject("HUD").AddComponent<HUDUpdates>();
		// The HUD starts disabled, with only its next-section button and score label filled in.
		hud.enabled = false;
		hud.NextSectionButton = new GameObject("Next");
		hud.ScoreLabel = hud.gameObject.AddComponent<UILabel>();
		FlowVendingMachinesParameters vending = ScriptableObject.CreateInstance<FlowVendingMachinesParameters>();
		vending.DelayDuration = 0.1f;
		FlowEndlessNextSectionParameters cutscene = ScriptableObject.CreateInstance<FlowEndlessNextSectionParameters>();
		cutscene.TransitionCinematics = new WaveTransitionCinematicSet[0];
		cutscene.delay = 0.1f;
		FlowEndlessRunnerParameters endless = ScriptableObject.CreateInstance<FlowEndlessRunnerParameters>();
		endless.easyChain = ScriptableObject.CreateInstance<FlowSortedEndlessChainParameters>();
		endless.easyChain.Flows = easy;
		endless.mediumChain = ScriptableObject.CreateInstance<FlowSortedEndlessChainParameters>();
		endless.mediumChain.Flows = medium;
		// Only the easy and medium chains are of the sorted type, so the hard chain gets the same
		// break and cutscene separately below; all three chains share one vending and one cutscene
		// instance.
		foreach (FlowSortedEndlessChainParameters chain in new[] { endless.easyChain, endless.mediumChain })
		{
			chain.VendingMachineFlowParameters = vending;
			chain.CutsceneFlows = new List<FlowEndlessNextSectionParameters> { cutscene };
		}
		endless.hardChain = ScriptableObject.CreateInstance<FlowEndlessChainParameters>();
		endless.hardChain.Flows = hard;
		endless.hardChain.VendingMachineFlowParameters = vending;
		endless.hardChain.CutsceneFlows = new List<FlowEndlessNextSectionParameters> { cutscene };
		endless.scalePerWave = scalePerWave;
		endless.healthMultiplierStep = healthStep;
		endless.damageMultiplierStep = damageStep;
		// The monitor, analytics and reporter prefabs are bare scene objects carrying only their
		// components.
		endless.EnemyScaleMonitorPrefab = new GameObject("Monitor", typeof(EndlessEnemyScaleUpMonitor));
		endless.EnemyAnalyticsSubmitterPrefab = new GameObject("Analytics", typeof(EndlessAnalyticsSubmitter));
		endless.FlowFinishReporterPrefab = new GameObject("Reporter", typeof(PlayMakerFSM), typeof(FlowFinishReporter));
		return endless;
	}

	// The endless floor's scene: the player and one-enemy waves (easy, medium, then hard for ever), enemies
	// half as strong again and twice as hard-hitting after every wave.
	static Action<string> EndlessScene(AttackParameters enemyAttack)
	{
		return name =>
		{
			if (name != "EndlessFloor1") return;
			Player();
			GameObject enemy = CombatTests.EnemyPrefab("BrokenWheel", enemyAttack);
			// With scalePerWave 1 and steps 0.5 and 1, the second enemy has 100 × 1.5 = 150
			// health, and an attack of 10 hits for 10 × 2 = 20.
			FlowEndlessRunnerParameters endless = EndlessRunner(new List<FlowParameters> { Wave(enemy) }, new List<FlowParameters> { Wave(enemy) }, new List<FlowParameters> { Wave(enemy) }, 1, 0.5f, 1f);
			new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { endless };
		};
	}

	internal static void Click(GameObject button)
	{
		button.SendMessage("OnClick");
		Host.Frames(3);
	}

	// A tap on the side of the screen where the enemy is.
	internal static void TapAt(GameObject enemy)
	{
		// An enemy to the right of the player is tapped at three quarters of the screen width, any
		// other at one quarter; the height is fixed at 100.
		float x = enemy.transform.position.x > PlayerController.LocalPlayer.transform.position.x ? Screen.width * 0.75f : Screen.width * 0.25f;
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Host.SetTouches(Host.MakeTouch(phase, new Vector2(x, 100f)));
			Host.Frame();
		}
		// Clearing the touches ends the tap, and half a second of play follows before the caller
		// checks the result.
		Host.SetTouches();
		Host.RunSeconds(0.5f);
	}

	static GameObject NextEnemy(GameObject last = null)
	{
		GameObject enemy = null;
		// Polls for up to five seconds for a clone other than last; the result is whatever the
		// last poll found, which may be null if no enemy turned up.
		Host.RunUntil(() => (enemy = GameObject.Find("BrokenWheel(Clone)")) != null && enemy != last, 5f);
		return enemy;
	}

	// Presses a tower floor's play button (booted already) and returns once the floor's scene runs.
	internal static void Play(string tower, int floor, LevelType type, Action<string> scene)
	{
		GameObject button = new GameObject("Button_Play");
		button.AddComponent<FrontendLoadLevel>().SetLevelToLoadData(tower, floor, type);
		Host.Frame();
		// The handler is attached only for this click, and the finally removes it even if the
		// click throws, so later scene loads run untouched.
		Host.SceneLoading += scene;
		try { Click(button); }
		finally { Host.SceneLoading -= scene; }
	}

	static void StartEndless(AttackParameters enemyAttack)
	{
		Boot.CreateBootObjects();
		Host.Frame();
		Play("Endless", 0, LevelType.Endless, EndlessScene(enemyAttack));
	}

	// Taps at the floor's enemies until all of them are dead.
	internal static void KillAll()
	{
		// At most 20 taps; the loop returns early once no enemy with a live CombatHealth is found.
		for (int i = 0; i < 20; i++)
		{
			EnemyController living = Array.Find(UnityEngine.Object.FindObjectsOfType<EnemyController>(), e => !e.GetComponent<CombatHealth>().IsDead);
			if (living == null) return;
			TapAt(living.gameObject);
		}
	}

	[Fact]
	public void TheEndlessButtonStartsARunWhoseLaterWavesHaveStrongerEnemies()
	{
		StartEndless(CombatTests.Attack(10f, 1.5f));
		Assert.Equal(("EndlessFloor1", LevelType.Endless), (Application.loadedLevelName, LevelManager.Instance.CurrentLevelType));
		GameObject first = NextEnemy();
		Assert.Equal(100f, first.GetComponent<CombatHealth>().MaxHealth);
		TapAt(first);
		Assert.True(first.GetComponent<CombatHealth>().IsDead);

		GameObject second = NextEnemy(first);
		Assert.Equal(150f, second.GetComponent<CombatHealth>().MaxHealth);
		List<float> hits = new List<float>();
		PlayerController.LocalPlayer.GetComponent<CombatHealth>().DamageTaken += (h, damage) => hits.Add(damage);
		Assert.True(Host.RunUntil(() => hits.Count > 0, 6f));
		// The first hit on the player is the 10-damage attack doubled by one damage step.
		Assert.Equal(20f, hits[0]);
	}

	[Fact]
	public void AnEndlessRunThatEndsInDeathShowsItsResultsOnTheMenu()
	{
		StartEndless(CombatTests.Attack(10f, 1.5f));
		GameObject home = new GameObject("Button_Home");
		home.AddComponent<FrontendReturnToCharacterScreen>();
		// The tap kills the first enemy; the second, hitting for 20, kills the 20-health player,
		// so the run ends on wave 2 with one kill.
		TapAt(NextEnemy());
		Assert.True(Host.RunUntil(() => !LevelManager.Instance.IsLevelRunning, 10f));
		FrontendEndlessResultsResolver results = null;
		Action<string> menu = name =>
		{
			if (name != "MainMenu") return;
			new GameObject("Button_JumpToEndlessComplete");
			results = new GameObject("EndlessResults").AddComponent<FrontendEndlessResultsResolver>();
		};
		Host.SceneLoading += menu;
		try { Click(home); }
		finally { Host.SceneLoading -= menu; }

		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(2, results.reference_WaveReached);
		FrontendEndlessReportCard card = FrontendMenuBridge.GetPersistentMenuBridge().endlessReport;
		Assert.Equal((FrontendEndlessReportCard.EndlessStatus.Died, 1), (card.Status, card.EnemiesKilled));
	}

	[Fact]
	public void AnEndlessRunQuitFromThePauseMenuEndsAsQuit()
	{
		// The run is quit straight away, before any enemy is fought.
		StartEndless(null);
		GameObject exit = new GameObject("Button_Exit");
		exit.AddComponent<FrontendExitLevel>();
		Host.Frame();
		Click(exit);

		Assert.False(LevelManager.Instance.IsLevelRunning);
		Assert.Equal(FrontendEndlessReportCard.EndlessStatus.Quit, FrontendMenuBridge.GetPersistentMenuBridge().endlessReport.Status);
	}

	[Fact]
	public void KillingTheFirstFloorsEnemiesCompletesItsObjectiveAndTheFirstChallenge()
	{
		Boot.CreateBootObjects();
		Host.Frame();
		Play("Tower1_1", 0, LevelType.Regular, FloorScene("Tower1_1Floor1", 5));
		Challenge challenge = ChallengeMgr.Instance.GetChallengeByIndex(0);
		Challenge objective = ObjectiveManager.Instance.CurrentObjectives.GetObjective(0);
		// Floor one's first challenge and objective come from the shipped data and are checked
		// before any kill.
		Assert.Equal(("CH_KILL5", "OBJ_KILL3"), (challenge.Reference, objective.Reference));

		KillAll();
		Assert.True(objective.Completed);
		Assert.True(challenge.Completed);
		Assert.Equal(300, ObjectiveManager.Instance.GetThisLevelsRewards());
	}

	[Fact]
	public void APlayerOfTheShippedParametersWhoDiesFailsTheFloor()
	{
		Boot.CreateBootObjects();
		Host.Frame();
		Play("Tower1_1", 0, LevelType.Regular, name =>
		{
			if (name != "Tower1_1Floor1") return;
			InPlayTests.ScenePlayer();
			// The 1000-damage enemy faces the shipped player; the test then waits up to 10 s for
			// the level to stop.
			new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { Wave(CombatTests.EnemyPrefab("BrokenWheel", CombatTests.Attack(1000f, 1.5f))) };
		});
		Assert.True(Host.RunUntil(() => !LevelManager.Instance.IsLevelRunning, 10f));
		Assert.True(PlayerController.LocalPlayer.GetComponent<CombatHealth>().IsDead);
		Assert.Equal(FrontendReportCard.Result.Failure, FrontendMenuBridge.GetPersistentMenuBridge().floorReport.result);
	}

	[Fact]
	public void AKilledEnemyDropsItsLootWhichTheScoreHoldsForTheResults()
	{
		Boot.CreateBootObjects();
		Host.Frame();
		Play("Tower1_1", 0, LevelType.Regular, FloorScene("Tower1_1Floor1", 2, true));
		Assert.Equal(0, ScoreManager.Instance.GetTotalBonusType(PickupBonus.BonusType.Money));

		KillAll();
		// Two bag-carrying enemies give 20 money in two pickups, and the cash bag object is gone
		// 2.5 s later.
		Assert.Equal(20, ScoreManager.Instance.GetTotalBonusType(PickupBonus.BonusType.Money));
		Assert.Equal(2, ScoreManager.Instance.GetTotalBonusTypeCount(PickupBonus.BonusType.Money));
		Assert.NotNull(GameObject.Find("CashBag(Clone)"));
		Host.RunSeconds(2.5f);
		Assert.Null(GameObject.Find("CashBag(Clone)"));
	}

	// Plays a floor of three enemies to its end: 300 points.
	static void Clear(string tower, int floor)
	{
		// The scene name counts floors from one: Clear("Tower1_1", 1) loads Tower1_1Floor2.
		Play(tower, floor, LevelType.Regular, FloorScene(tower + "Floor" + (floor + 1), 3));
		KillAll();
		Assert.True(Host.RunUntil(() => !LevelManager.Instance.IsLevelRunning, 5f));
	}

	[Fact]
	public void StarsFromClearedFloorsUnlockTheNextTowerOnceTheyMeetItsRequirement()
	{
		Boot.CreateBootObjects();
		Host.Frame();
		LevelProgressionData progress = LevelProgressionData.Instance;
		Clear("Tower1_1", 0);
		// The first cleared floor brings the total to 2 stars, short of the next tower's
		// requirement; the second floor's star makes 3 and unlocks it.
		Assert.Equal(2, progress.GetTotalStarCount());
		Assert.False(progress.IsUnlock(0, 0, 1, 0));

		Clear("Tower1_1", 1);
		Assert.Equal(3, progress.GetTotalStarCount());
		Assert.True(progress.IsUnlock(0, 0, 1, 0));
	}

	[Fact]
	public void ADoubleXPPerkDoublesThreeFloorsThenRunsOut()
	{
		Boot.CreateBootObjects();
		Host.Frame();
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr.ConsumableType perk;
		CustomisationMgr.ConsumableGroup group;
		Assert.True(CustomisationMgr.GetFromCustomisationCentral().FindConsumableTypeAndGroup("SU_XP_X2", out perk, out group));
		Assert.True(player.AcceptBoughtConsumable(group.effect, perk));
		List<float> multipliers = new List<float>();
		// The perk is bought once and the floor is cleared four times: the first three clears pay
		// double XP and the fourth is back to 1.
		for (int i = 0; i < 4; i++)
		{
			Clear("Tower1_1", 0);
			player.AwardingFloorBonuses(out float xp, out float cash); // as the results screen does
			multipliers.Add(xp);
		}
		Assert.Equal(new[] { 2f, 2f, 2f, 1f }, multipliers);
	}

	[Fact]
	public void StarsAndUnlocksAreBackAfterTheGameStartsAgain()
	{
		Boot.CreateBootObjects();
		Host.Frame();
		Clear("Tower1_1", 0);

		// Resetting the host, forgetting the first instances and reloading PlayerPrefs make the
		// second boot read stars and unlocks back from what the first run saved.
		Host.Reset();
		ForgetFirstInstances();
		PlayerPrefs.Reload();
		Boot.CreateBootObjects();
		Host.Frame();
		Assert.Equal(2, LevelProgressionData.Instance.GetTotalStarCount());
		// Floor index 1 of the first tower stays open after floor 0 was cleared, and the last
		// visited floor is still 0.
		Assert.True(LevelProgressionData.Instance.IsUnlock(0, 0, 0, 1));
		Assert.Equal(0, LevelManager.Instance.GetLastVisitedFloorForTower(0, 0));
	}
}
