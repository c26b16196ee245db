/*
 * Each test plays a real floor. Play presses a FrontendLoadLevel button, and the floor's objects
 * are built by a callback hooked to Host.SceneLoading, so they exist when the level's flows begin.
 * Helpers build the player, waves, labels, sprites and the intro objectives panel, and they feed
 * multi-frame touches. Results are checked on HUD labels, on a private TutorialManager field read
 * by reflection, on events from EventDistributor, on log lines and on PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Floors played from the start's objects with the shipped data: the HUD's numbers, the wave results, enemy intros,
// the combo objective's guide and the invincibility perk.
public class InPlayHudTests : HostTest
{
	/// <summary>
	/// Every test starts from the boot objects after one frame, so the managers and the shipped
	/// data are in place before Play is called.
	/// </summary>
	public InPlayHudTests()
	{
		Boot.CreateBootObjects();
		Host.Frame();
	}

	// The floor scene's player: a 100-damage punch that reaches 10 units.
	static PlayerController Player()
	{
		// The object is kept inactive until the parameters and the strike receiver are set, so
		// PlayerController starts up with a full configuration. The "Player" tag is set here too.
		GameObject go = new GameObject("Player");
		go.tag = "Player";
		go.SetActive(false);
		PlayerController player = go.AddComponent<PlayerController>();
		player.Parameters = ScriptableObject.CreateInstance<PlayerParameters>();
		player.Parameters.MaxTargetDistance = 10f;
		player.Parameters.NormalState = ScriptableObject.CreateInstance<PlayerState>();
		player.Parameters.NormalState.Attacks = CombatTests.Attacks(CombatTests.Attack(100f, 10f));
		go.AddComponent<PlayerStrikeReceiver>();
		go.SetActive(true);
		return player;
	}

	/// <summary>
	/// Repeats one prefab count times and allows all of them on screen together, so a wave of 3
	/// shows three enemies at once.
	/// </summary>
	static FlowToLinearWaveParameters Wave(GameObject enemy, int count)
	{
		FlowToLinearWaveParameters wave = ScriptableObject.CreateInstance<FlowToLinearWaveParameters>();
		wave.Enemies = new List<GameObject>();
		for (int i = 0; i < count; i++) wave.Enemies.Add(enemy);
		wave.MaxEnemiesOnscreen = count;
		return wave;
	}

	static UILabel Label(string name, Transform parent = null)
	{
		UILabel label = new GameObject(name).AddComponent<UILabel>();
		label.transform.parent = parent;
		return label;
	}

	// Presses a floor's play button and returns once the floor's scene (built by scene) runs.
	static void Play(string tower, int floor, LevelType type, Action scene)
	{
		GameObject button = new GameObject("Button_Play");
		button.AddComponent<FrontendLoadLevel>().SetLevelToLoadData(tower, floor, type);
		// One frame lets the button start up with its level data before it is clicked.
		Host.Frame();
		// Scene loads named "MainMenu" are skipped, so the callback builds objects only for the
		// floor's scene.
		Action<string> build = name => { if (name != "MainMenu") scene(); };
		Host.SceneLoading += build;
		// Two frames after the click cover the load and the first frame of the floor. The finally
		// block removes the hook so later loads build nothing.
		try { button.SendMessage("OnClick"); Host.Frames(2); }
		finally { Host.SceneLoading -= build; }
	}

	// Taps on the enemy's side of the screen until the floor's enemies are dead.
	static void KillAll()
	{
		// At most 20 taps. Each round taps the first enemy still alive and stops as soon as none
		// is left, so a test that calls this cannot loop forever.
		for (int i = 0; i < 20; i++)
		{
			EnemyController living = Array.Find(UnityEngine.Object.FindObjectsOfType<EnemyController>(), e => !e.GetComponent<CombatHealth>().IsDead);
			if (living == null) return;
			LevelRunTests.TapAt(living.gameObject);
		}
	}

	[Fact]
	public void AFloorsWaveNumberAndEnemiesLeftShowFromItsStartAndItsWaveResultsTheHits()
	{
		UILabel wave = null, left = null;
		waveResultsNode results = null;
		Play("Tower1_1", 1, LevelType.Regular, () =>
		{
			Player();
			HUDUpdates hud = new GameObject("HUD").AddComponent<HUDUpdates>();
			// The HUD script is disabled; the test reads the wave and enemy counts from the
			// standalone labels below.
			hud.enabled = false;
			hud.ScoreLabel = hud.gameObject.AddComponent<UILabel>();
			hud.NextSectionButton = new GameObject("Next");
			hud.m_waveResults = new GameObject("WaveResults");
			results = hud.m_waveResults.AddComponent<waveResultsNode>();
			results.m_timeElapsedLbl = Label("Elapsed").gameObject;
			results.m_timeRemainingLbl = Label("Remaining").gameObject;
			results.m_maxHitsLbl = Label("Hits").gameObject;
			results.m_maxMultiplierLbl = Label("Multiplier").gameObject;
			wave = Label("Wave");
			wave.gameObject.AddComponent<HUDNumberLabel>().Number = Resources.Load<HUDNumber>("HUD/WaveIndex");
			left = Label("EnemiesLeft");
			left.gameObject.AddComponent<HUDEnemiesRemainingLabel>();
			GameObject enemy = CombatTests.EnemyPrefab("BrokenWheel", null);
			// Three enemies, then a next-section flow. The floor is expected to stop running once
			// all three are dead.
			new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { Wave(enemy, 3), ScriptableObject.CreateInstance<FlowToNextSectionParameters>() };
		});
		// From the floor's start the wave label reads 1 and the enemies-left label reads 3,
		// matching the wave built above.
		Assert.Equal(("1", "3"), (wave.text, left.text));
		// waveNumber is private, so it is read by reflection.
		Assert.Equal(1, typeof(TutorialManager).GetField("waveNumber", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(TutorialManager.Instance));

		KillAll();
		Assert.Equal("0", left.text);
		Assert.True(Host.RunUntil(() => !LevelManager.Instance.IsLevelRunning, 5f));
		// One tap kills each enemy, so three kills are expected to show as "3 Hits" on the
		// results.
		Assert.Equal("3 Hits", results.m_maxHitsLbl.GetComponent<UILabel>().text);
	}

	[Fact]
	public void TheShippedInvincibilityPerkBoughtAndTriggeredInAFloorKeepsThePlayerFromDamageForItsTimeOnce()
	{
		CustomisationMgr.ConsumableType perk;
		CustomisationMgr.ConsumableGroup group;
		// The perk comes from the shipped catalogue and is bought into the persistent profile
		// before the floor loads, so the floor's button can use it.
		Assert.True(CustomisationMgr.GetFromCustomisationCentral().FindConsumableTypeAndGroup("SU_INVINCIBLE_30S", out perk, out group));
		Assert.True(CustomisationPlayer.GetPersistentInstance().AcceptBoughtConsumable(group.effect, perk));
		HUDInvincibilityButtonContainer button = null;
		Play("Endless", 0, LevelType.Endless, () =>
		{
			// CombatEffects is added to the player, which the invincibility button works through.
			Player().gameObject.AddComponent<CombatEffects>();
			button = new GameObject("Button_Invincibility").AddComponent<HUDInvincibilityButtonContainer>();
			button.invincibilityEffectPrefab = new GameObject("InvincibilityEffect");
			GameObject enemy = CombatTests.EnemyPrefab("BrokenWheel", CombatTests.Attack(10f, 1.5f));
			new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { Wave(enemy, 1) };
		});
		CombatHealth health = PlayerController.LocalPlayer.GetComponent<CombatHealth>();
		int strikes = 0;
		// Counts HitInterrupt events as the enemy's strikes landing on the player.
		EventDistributor.Instance.RegisterDelegate(e => strikes += e.type == GameplayEvent.Type.HitInterrupt ? 1 : 0);
		Assert.True(button.CanTriggerInvincibility);

		button.SendMessage("OnClick");
		// 29 seconds into the 30-second perk: more than five strikes must have landed while health
		// stayed at its maximum.
		Host.RunSeconds(29f);
		Assert.True(strikes > 5);
		Assert.Equal(health.MaxHealth, health.CurrentHealth);
		// Within 10 more seconds the perk must run out and a strike must lower health.
		Assert.True(Host.RunUntil(() => health.CurrentHealth < health.MaxHealth, 10f));
		// A second click must not make the player invincible again, because the perk is spent.
		button.SendMessage("OnClick");
		Assert.False(button.IsPlayerInvincible);
	}

	/// <summary>
	/// The sprite name is set to the object's name, so the combo test can read which sprite each
	/// instruction drew.
	/// </summary>
	static UISprite Sprite(string name, Transform parent)
	{
		UISprite sprite = new GameObject(name).AddComponent<UISprite>();
		sprite.spriteName = name;
		sprite.transform.parent = parent;
		return sprite;
	}

	// The intro objectives panel: a row (name, reward, combo guide button) for each of three objectives, and the
	// combo renderer that draws a combo's inputs with its instruction prefab.
	static HUDIntroObjectiveDisplay IntroPanel(out ComboRenderer renderer)
	{
		HUDIntroObjectiveDisplay intro = new GameObject("IntroObjectives").AddComponent<HUDIntroObjectiveDisplay>();
		intro.objectiveDisplayPanel = new GameObject("Panel");
		intro.objectiveCollider = new GameObject("Collider");
		renderer = new GameObject("ComboRenderer").AddComponent<ComboRenderer>();
		renderer.comboLabel = Label("ComboName");
		renderer.widthReference = new GameObject("Width");
		InstructionRenderer instruction = new GameObject("Instruction").AddComponent<InstructionRenderer>();
		instruction.sprites = new[] { Sprite("Step", instruction.transform) };
		instruction.stateSprites = new[] { Sprite("StateStep", instruction.transform) };
		// These are the sprites an instruction can pick from. The combo test expects Tap, then
		// Swipe, for punch and high kick.
		instruction.possibleSprites = new[] { Sprite("Tap", null), Sprite("Swipe", null) };
		instruction.StateChangeSprites = new[] { Sprite("Up", null), Sprite("Down", null) };
		// The renderer copies this prefab once for each input of the combo.
		renderer.instructionPrefab = instruction.gameObject;
		intro.NumSubobjectives = 3;
		intro.SubObjectiveNameLabel = new UILabel[3];
		intro.SubObjectiveRewardLabel = new UILabel[3];
		intro.comboDetailButtons = new HUDComboGuide[3];
		for (int i = 0; i < 3; i++)
		{
			intro.SubObjectiveNameLabel[i] = Label("Name" + i);
			intro.SubObjectiveRewardLabel[i] = Label("Reward" + i);
			intro.comboDetailButtons[i] = new GameObject("ComboGuide" + i).AddComponent<HUDComboGuide>();
			intro.comboDetailButtons[i].renderer = renderer;
		}
		return intro;
	}

	/// <summary>
	/// The first point is Began, the last is Ended and any between are Moved, one frame each. With
	/// two equal points this makes a tap. Afterwards the touches are cleared and 0.3 seconds run,
	/// so inputs stay apart.
	/// </summary>
	static void Touches(params Vector2[] points)
	{
		for (int i = 0; i < points.Length; i++)
		{
			Host.SetTouches(Host.MakeTouch(i == 0 ? TouchPhase.Began : i == points.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved, points[i]));
			Host.Frame();
		}
		Host.SetTouches();
		Host.RunSeconds(0.3f);
	}

	[Fact]
	public void TheComboObjectivesGuideShowsItsComboAndTheObjectiveCountsThatComboOnly()
	{
		HUDIntroObjectiveDisplay intro = null;
		ComboRenderer renderer = null;
		Play("Tower1_2", 0, LevelType.Regular, () =>
		{
			// The player from the shipped parameters, so input goes through the game's real input
			// categories.
			InPlayTests.ScenePlayer();
			CombatTests.MakeEnemy(1f, null);
			intro = IntroPanel(out renderer);
			FlowToDelayParameters wait = ScriptableObject.CreateInstance<FlowToDelayParameters>();
			wait.DelayDuration = 100f;
			new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { wait };
		});
		Assert.True(intro.IsPanelActive());
		// The third objective is expected to be the combo objective for punch and high kick.
		Assert.Equal("LAND TWO PUNCH AND HIGH KICK COMBOS", intro.SubObjectiveNameLabel[2].text);
		Assert.False(intro.comboDetailButtons[0].gameObject.activeSelf);
		intro.comboDetailButtons[2].SendMessage("OnClick");
		Assert.Equal("PUNCH AND HIGH KICK", renderer.comboLabel.text);
		Assert.Equal(new[] { "Tap", "Swipe" }, Array.ConvertAll(renderer.GetComponentsInChildren<InstructionRenderer>(), r => r.sprites[0].spriteName));

		// The panel is closed before play so that touches reach the player and not the panel.
		intro.DeactivatePanel();
		Challenge objective = ObjectiveManager.Instance.CurrentObjectives.GetObjective(2);
		Vector2 tap = new Vector2(700f, 300f);
		// Two taps are two punches. Objective 2 only counts punch then high kick, so two successes
		// are still left.
		Touches(tap, tap);
		Touches(tap, tap);
		Host.RunSeconds(1f);
		Assert.Equal(2, objective.SuccessesLeft);
		Touches(tap, tap);
		// A tap, then a swipe up and to the right from (400, 200) to (560, 360), makes punch then
		// high kick, which takes the count from 2 to 1.
		Touches(new Vector2(400f, 200f), new Vector2(480f, 280f), new Vector2(560f, 360f));
		Host.RunSeconds(1f);
		Assert.Equal(1, objective.SuccessesLeft);
	}

	[Fact]
	public void OnlyTheIntroFloorsFirstEnemyOfItsTypeInIntroDistanceStartsItsIntroAndIsSavedAsSeen()
	{
		List<string> downloads = new List<string>();
		// A failed download naming the enemy's portrait is taken as the sign that its intro
		// started.
		Action<LogType, string> logged = (type, text) => { if (text.Contains("BrokenWheel_Portrait")) downloads.Add(text); };
		Debug.Logged += logged;
		// The floor's scene: the player, two enemies of the type that run in, and the intro distance check.
		Action scene = () =>
		{
			Player();
			GameObject enemy = CombatTests.EnemyPrefab("BrokenWheel", CombatTests.Attack(1f, 1.5f));
			// The name shows up in the saved state as "BrokenWheel (EnemyParameters)", which is
			// the text Unity gives a ScriptableObject named BrokenWheel.
			enemy.GetComponent<EnemyController>().EnemyParameters.name = "BrokenWheel";
			TutorialEventCheck_IntroDistance near = ScriptableObject.CreateInstance<TutorialEventCheck_IntroDistance>();
			near.maxDistance = 3f;
			FlowTutorialCheckParameters check = ScriptableObject.CreateInstance<FlowTutorialCheckParameters>();
			typeof(FlowTutorialCheckParameters).GetField("EventChecker", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(check, near);
			new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { check, Wave(enemy, 2) };
		};
		try
		{
			Play("Tower1_1", 1, LevelType.Regular, scene);
			Host.RunSeconds(6f);
			// Tower1_1 floor 1 is expected to start no intro, even though an enemy came within the
			// intro distance.
			Assert.Empty(downloads);

			Play("Tower1_2", 0, LevelType.Regular, scene);
			Host.RunSeconds(6f);
		}
		finally { Debug.Logged -= logged; }
		// On Tower1_2 floor 0 two enemies of the type come in, yet only one intro is expected.
		Assert.Contains("Failed to download BrokenWheel_Portrait", Assert.Single(downloads));
		// The pause is expected to save the seen enemy to PlayerPrefs.
		Host.Broadcast("OnApplicationPause", true);
		Assert.Contains("|EnemySeen|BrokenWheel (EnemyParameters)", PlayerPrefs.GetString("EnemyIntroState"));
	}
}
