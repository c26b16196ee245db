using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Floors played from the start's objects with the shipped data: the HUD's numbers, the wave results, enemy intros,
// the combo objective's guide and the invincibility perk.
public class InPlayHudTests : HostTest
{
	public InPlayHudTests()
	{
		Boot.CreateBootObjects();
		Host.Frame();
	}

	// The floor scene's player: a 100-damage punch that reaches 10 units.
	static PlayerController Player()
	{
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
		Host.Frame();
		Action<string> build = name => { if (name != "MainMenu") scene(); };
		Host.SceneLoading += build;
		try { button.SendMessage("OnClick"); Host.Frames(2); }
		finally { Host.SceneLoading -= build; }
	}

	// Taps on the enemy's side of the screen until the floor's enemies are dead.
	static void KillAll()
	{
		for (int i = 0; i < 20; i++)
		{
			EnemyController living = Array.Find(UnityEngine.Object.FindObjectsOfType<EnemyController>(), e => !e.GetComponent<CombatHealth>().IsDead);
			if (living == null) return;
			float x = living.transform.position.x > PlayerController.LocalPlayer.transform.position.x ? Screen.width * 0.75f : Screen.width * 0.25f;
			foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
			{
				Host.SetTouches(Host.MakeTouch(phase, new Vector2(x, 100f)));
				Host.Frame();
			}
			Host.SetTouches();
			Host.RunSeconds(0.5f);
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
			new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { Wave(enemy, 3), ScriptableObject.CreateInstance<FlowToNextSectionParameters>() };
		});
		Assert.Equal(("1", "3"), (wave.text, left.text));

		KillAll();
		Assert.Equal("0", left.text);
		Host.RunUntil(() => !LevelManager.Instance.IsLevelRunning, 5f);
		Assert.Equal("3 Hits", results.m_maxHitsLbl.GetComponent<UILabel>().text);
	}

	[Fact]
	public void TheShippedInvincibilityPerkBoughtAndTriggeredInAFloorKeepsThePlayerFromDamageForItsTimeOnce()
	{
		CustomisationMgr.ConsumableType perk;
		CustomisationMgr.ConsumableGroup group;
		Assert.True(CustomisationMgr.GetFromCustomisationCentral().FindConsumableTypeAndGroup("SU_INVINCIBLE_30S", out perk, out group));
		Assert.True(CustomisationPlayer.GetPersistentInstance().AcceptBoughtConsumable(group.effect, perk));
		HUDInvincibilityButtonContainer button = null;
		Play("Endless", 0, LevelType.Endless, () =>
		{
			Player().gameObject.AddComponent<CombatEffects>();
			button = new GameObject("Button_Invincibility").AddComponent<HUDInvincibilityButtonContainer>();
			button.invincibilityEffectPrefab = new GameObject("InvincibilityEffect");
			GameObject enemy = CombatTests.EnemyPrefab("BrokenWheel", CombatTests.Attack(10f, 1.5f));
			new GameObject("Level").AddComponent<LevelParameters>().Flows = new List<FlowParameters> { Wave(enemy, 1) };
		});
		CombatHealth health = PlayerController.LocalPlayer.GetComponent<CombatHealth>();
		int strikes = 0;
		EventDistributor.Instance.RegisterDelegate(e => strikes += e.type == GameplayEvent.Type.HitInterrupt ? 1 : 0);
		Assert.True(button.CanTriggerInvincibility);

		button.SendMessage("OnClick");
		Host.RunSeconds(29f);
		Assert.True(strikes > 5);
		Assert.Equal(health.MaxHealth, health.CurrentHealth);
		Assert.True(Host.RunUntil(() => health.CurrentHealth < health.MaxHealth, 10f));
		button.SendMessage("OnClick");
		Assert.False(button.IsPlayerInvincible);
	}
}
