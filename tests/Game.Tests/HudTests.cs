/*
 * HUD tests: combo recognition, score, hit and multiplier labels, the level timer, the health bar
 * and the objective score bar. Make builds a component on an inactive object, and Set fills
 * private fields by reflection before activation. Gameplay is simulated by sending GameplayEvents
 * straight to EventDistributor, or by calling ScoreManager and CombatHealth. Host frames then let
 * the HUD components update from those.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HudTests : HostTest
{
	/// <summary>
	/// The object is left inactive, so callers can fill fields before its wake-up code runs.
	/// </summary>
	static T Make<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Fills a field by name whether it is public or not, for serialized private fields.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>
	/// Builds an Attack event whose one contact has impacted, with the given tag and the given
	/// object as attacker.
	/// </summary>
	static GameplayEvent Hit(AttackTag tag, GameObject attacker)
	{
		AttackParameters parameters = ScriptableObject.CreateInstance<AttackParameters>();
		parameters.TagsNew = new List<AttackTag> { tag };
		CombatAttack attack = new CombatAttack(parameters, attacker, null);
		attack.AddContact(new GameObject("Victim"), new StrikeData()).Impacted = true;
		return new GameplayEvent(GameplayEvent.Type.Attack, attack.Contacts[0]);
	}

	[Fact]
	public void APunchThenAKickInTimeScoresTheCombo()
	{
		CustomisationMgr mgr = new GameObject("CustomisationCentralStandalone").AddComponent<CustomisationMgr>();
		// Combo 7 is a punch then a kick, both facing right, and rewards 500 score.
		mgr.allComboDefinitions.Add(new CustomisationMgr.ComboDefinition { id = 7, follows = "0", rewardType = "Score", rewardAmount = 500, attackTags = new[] { "Punch", "Kick" }, attackFacings = new[] { "Right", "Right" } });
		new GameObject("CustomisationPlayerState").AddComponent<CustomisationPlayer>();
		GameObject player = new GameObject("Player");
		player.AddComponent<PlayerController>();
		player.AddComponent<CharacterFacing>();
		AttackTag punch = ScriptableObject.CreateInstance<AttackTag>(), kick = ScriptableObject.CreateInstance<AttackTag>();

		InputRecognitionManager recogniser = Make<InputRecognitionManager>("InputRecognition");
		recogniser.inputFactory = ScriptableObject.CreateInstance<InputAttackFactory>();
		recogniser.inputFactory.instructionFactory = ScriptableObject.CreateInstance<InputInstruction>();
		recogniser.inputFactory.instructionFactory.allInstructions = new InputInstruction.Instruction[0];
		recogniser.inputFactory.allTags = new List<InputAttackFactory.TagList> {
			new InputAttackFactory.TagList { Reference = "Punch", tags = new List<AttackTag> { punch } },
			new InputAttackFactory.TagList { Reference = "Kick", tags = new List<AttackTag> { kick } } };
		recogniser.inputCategory = ScriptableObject.CreateInstance<InputCategory>();
		recogniser.inputCategory.tagCategories = new[] { new InputCategory.TagList { category = InputCategory.TagCategory.Punch, tags = new[] { punch } } };
		recogniser.gameObject.SetActive(true);
		List<GameplayEvent> events = new List<GameplayEvent>();
		EventDistributor.Instance.RegisterDelegate(e => events.Add(e));
		// Two frames let the recogniser and its listeners start before any hits arrive.
		Host.Frames(2);

		EventDistributor.Instance.RecieveEvent(Hit(punch, player));
		Host.RunSeconds(0.3f);
		EventDistributor.Instance.RecieveEvent(Hit(kick, player));
		// The combo has not paid out at the moment of the kick; the reward arrives within the
		// following second.
		Assert.Equal(0f, ScoreManager.Instance.CurrentScore);
		Host.RunSeconds(1f);

		Assert.Equal(500f, ScoreManager.Instance.CurrentScore);
		GameplayEvent combo = Assert.Single(events, e => e.type == GameplayEvent.Type.Combo);
		Assert.Same(recogniser.GetComboByID(7), combo.additionalInfo);

		// A kick alone starts nothing.
		EventDistributor.Instance.RecieveEvent(Hit(kick, player));
		Host.RunSeconds(1.5f);
		Assert.Equal(500f, ScoreManager.Instance.CurrentScore);
	}

	[Fact]
	public void LabelsShowScoreHitsAndMultiplierAndTheTimerSendsFailTimeout()
	{
		// The flow waits 20 s, longer than the level's 10-second limit, so the timer runs out
		// first.
		FlowToDelayParameters delay = ScriptableObject.CreateInstance<FlowToDelayParameters>();
		delay.DelayDuration = 20f;
		LevelParameters level = new GameObject("Level").AddComponent<LevelParameters>();
		level.Flows = new List<FlowParameters> { delay };
		level.TimeLimit = 10f;
		Boot.CreateBootObjects();
		LevelManager.Instance.StartLevel(level);

		HUDUpdates hud = Make<HUDUpdates>("HUD");
		hud.ScoreLabel = hud.gameObject.AddComponent<UILabel>();
		hud.TimeLbl = new GameObject("Time").AddComponent<UILabel>();
		hud.TimeObject = hud.TimeLbl.gameObject;
		hud.fsm = hud.gameObject.AddComponent<PlayMakerFSM>();
		hud.gameObject.SetActive(true);
		UILabel hits = new GameObject("Hits").AddComponent<UILabel>();
		hits.gameObject.AddComponent<HUDHitCounterLabel>();
		UILabel multiplier = new GameObject("Multiplier").AddComponent<UILabel>();
		multiplier.gameObject.AddComponent<HUDScoreMultiplierLabel>();
		Host.Frame();

		// Enough attacks reach the first multiplier level, and the kill is counted with them on
		// the hit label.
		for (int i = 0; i < ScoreManager.Instance.HitsPerMultiplierLevel; i++)
			EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Attack));
		EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Kill));
		Assert.Equal("11", hits.text);
		Assert.Equal("2", multiplier.text);
		Assert.Equal("200", hud.ScoreLabel.text);

		Host.RunSeconds(4f);
		// After 4 of the 10 seconds the label shows the remaining 6 as two digits.
		Assert.Equal("06", hud.TimeLbl.text);
		Assert.DoesNotContain("FailTimeout", hud.fsm.Fsm.ReceivedEvents);
		// After 10.5 s in total, the limit has passed and the FSM has received FailTimeout.
		Host.RunSeconds(6.5f);
		Assert.Contains("FailTimeout", hud.fsm.Fsm.ReceivedEvents);
	}

	[Fact]
	public void HealthBarFollowsDamageToThePlayer()
	{
		HUDHealthBar bar = Make<HUDHealthBar>("HealthBar");
		HUDHealthBarParameters parameters = ScriptableObject.CreateInstance<HUDHealthBarParameters>();
		parameters.Stages = new[] { new HUDHealthBarParameters.ColourStage { MaximumHealthPercentage = 30f, ForegroundColour = Color.red } };
		parameters.HealthValueToPlayAudio = -1f;
		UISprite foreground = new GameObject("Fg").AddComponent<UISprite>();
		Set(bar, "m_Parameters", parameters);
		Set(bar, "m_HealthForeground", foreground);
		Set(bar, "m_HealthBackground", new GameObject("Bg").AddComponent<UISprite>());
		Set(bar, "m_TakeDamageFlashPrefab", new GameObject("Flash"));
		Set(bar, "m_TakeDamageFlashAttachmentPoint", bar.transform);
		bar.gameObject.SetActive(true);
		// The player is created after the bar is active, and the bar starts full.
		CombatHealth health = new GameObject("Player").AddComponent<PlayerController>().GetComponent<CombatHealth>();
		Assert.Equal(1f, foreground.fillAmount);

		health.TakeDamage(40f);
		// With 100 maximum health, 40 damage leaves 0.6. 35 more leaves 0.25, which is under the
		// 30% stage, so the bar turns red.
		Assert.Equal(0.6f, foreground.fillAmount, 3);
		health.TakeDamage(35f);
		Assert.Equal(0.25f, foreground.fillAmount, 3);
		Assert.Equal(Color.red, foreground.color);
		// Each hit adds one damage flash under the attachment point, the bar's own transform.
		Assert.Equal(2, bar.transform.childCount);
	}

	[Fact]
	public void ScoreBarLightsAStarAboveEachCutoff()
	{
		CatalogueTests.BootCatalogue();
		HUDObjectiveScoreBar bar = Make<HUDObjectiveScoreBar>("ScoreBar");
		bar.progressBar = bar.gameObject.AddComponent<UISprite>();
		bar.fsm = bar.gameObject.AddComponent<PlayMakerFSM>();
		bar.filledStars = new UISprite[3];
		for (int i = 0; i < 3; i++) bar.filledStars[i] = new GameObject("Star" + i).AddComponent<UISprite>();
		bar.gameObject.SetActive(true);
		Host.Frame();

		// Floor 1-1-1: great cutoff 1000, medium 25% of it.
		ScoreManager.Instance.AddScore(300);
		Host.Frame();
		// 300 of the 1000 cutoff fills 0.3. That passes the 250 medium cutoff, so the first two
		// stars light.
		Assert.Equal(0.3f, bar.progressBar.fillAmount, 3);
		Assert.True(bar.filledStars[0].gameObject.activeSelf);
		Assert.True(bar.filledStars[1].gameObject.activeSelf);
		Assert.False(bar.filledStars[2].gameObject.activeSelf);
		// 300 + 800 = 1100 passes 1000, which fills the bar and lights the third star. The FSM
		// events must arrive in the listed order.
		ScoreManager.Instance.AddScore(800);
		Host.Frame();
		Assert.True(bar.filledStars[2].gameObject.activeSelf);
		Assert.Equal(new[] { "LowStarReached", "MediumStarReached", "ScoreBarFilled", "HighStarReached" }, bar.fsm.Fsm.ReceivedEvents.ToArray());
	}
}
