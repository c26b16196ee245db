/*
 * Each test boots the start objects in the constructor, then drives LevelManager and its
 * neighbours directly with bare scene objects. The tests cover flows running in order, a time
 * limit and a revive, loading a floor scene, the score multiplier, stamina, a projectile's strike,
 * the endless runner's start wave and scale-up, objective rewards and Demo1's notice. Enemies are
 * inactive objects tagged Enemy that waves spawn copies of, and a test kills one by destroying it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : HostTest
{
	// A level starts on the boot's objects (the player's profile loads its perks for it).
	public LevelTests()
	{
		Boot.CreateBootObjects();
		Host.Frame(0f);
	}

	static GameObject Player()
	{
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		return player;
	}

	static LevelParameters Level(params FlowParameters[] flows)
	{
		LevelParameters level = new GameObject("Level").AddComponent<LevelParameters>();
		level.Flows = new List<FlowParameters>(flows);
		return level;
	}

	[Fact]
	public void FlowsRunInOrderAndTheLastWaveKilledClearsTheLevel()
	{
		Player();
		GameObject thug = new GameObject("Thug");
		thug.tag = "Enemy";
		// The template stays inactive, and FindGameObjectsWithTag returns active objects only, so
		// only spawned copies are counted.
		thug.SetActive(false);
		FlowToDelayParameters delay = ScriptableObject.CreateInstance<FlowToDelayParameters>();
		delay.DelayDuration = 1f;
		FlowToLinearWaveParameters wave = ScriptableObject.CreateInstance<FlowToLinearWaveParameters>();
		wave.Enemies = new List<GameObject> { thug, thug, thug };
		// Three thugs, two at a time: two are on screen once the 1 s delay is over, and the third
		// comes after both are gone.
		wave.MaxEnemiesOnscreen = 2;
		LevelManager levels = LevelManager.Instance;
		int cleared = 0, waves = 0;
		levels.LevelCleared += () => cleared++;
		levels.WaveCompleted += () => waves++;

		levels.StartLevel(Level(delay, wave));
		Host.RunSeconds(0.5f);
		// At 0.5 s the delay flow is still running, so no enemy exists yet.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Host.RunSeconds(1f);
		GameObject[] spawned = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.Equal(2, spawned.Length);
		Assert.Equal(3, levels.CalculateTotalEnemiesInLevel());

		foreach (GameObject enemy in spawned) Object.Destroy(enemy);
		// Destroy takes effect at the end of the frame, so two frames pass before counting again.
		Host.Frames(2);
		GameObject[] last = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.Single(last);
		Assert.Equal(0, cleared);
		Object.Destroy(last[0]);
		Host.Frames(2);
		Assert.Equal(1, waves);
		Assert.Equal(1, cleared);
		Assert.False(levels.IsLevelRunning);
	}

	[Fact]
	public void RunningOutOfTimeFailsTheLevelAndARevivePlaysOnWithMoreTime()
	{
		FlowToDelayParameters delay = ScriptableObject.CreateInstance<FlowToDelayParameters>();
		delay.DelayDuration = 20f;
		LevelParameters level = Level(delay);
		// The 10 s limit runs out before the 20 s delay flow can finish.
		level.TimeLimit = 10f;
		LevelManager levels = LevelManager.Instance;
		int failed = 0, cleared = 0;
		levels.LevelFail += () => failed++;
		levels.LevelCleared += () => cleared++;

		levels.StartLevel(level);
		Host.RunSeconds(10.5f);
		Assert.Equal(1, failed);
		Assert.False(levels.IsLevelRunning);

		// After the revive more than 25 s remain, so the delay ends within the next 10.5 s (21 s
		// in all) and clears the level without a second fail.
		levels.ApplyRevive(false);
		Assert.Equal(1, levels.NumRevivesApplied);
		Assert.True(levels.LevelTime.TimeRemaining > 25f);
		Host.RunSeconds(10.5f);
		Assert.Equal(1, cleared);
		Assert.Equal(1, failed);
	}

	[Fact]
	public void LoadingAFloorLoadsItsSceneWhoseFlowsThenRun()
	{
		FlowToDelayParameters delay = ScriptableObject.CreateInstance<FlowToDelayParameters>();
		delay.DelayDuration = 100f;
		// The handler adds the level's flows only when the target floor scene loads.
		System.Action<string> scene = name => { if (name == "Tower1_1Floor2") Level(delay); };
		LevelManager levels = LevelManager.Instance;
		int[] changed = null;
		levels.LevelChanged += (d, t, f) => changed = new[] { d, t, f };
		Host.SceneLoading += scene;
		try
		{
			// District 0, tower 0, floor index 1 loads Tower1_1Floor2; the frame lets the load
			// finish and the scene's flows start.
			Assert.True(levels.LoadLevel(0, 0, 1, false));
			Host.Frame();
		}
		finally { Host.SceneLoading -= scene; }
		Assert.Equal("Tower1_1Floor2", Application.loadedLevelName);
		Assert.True(levels.IsLevelRunning);
		Assert.Equal(new[] { 0, 0, 1 }, changed);
		Assert.Equal(1, levels.GetLastVisitedFloorForTower(0, 0));
		// Tower index 5 of district 0 has nothing to load, so LoadLevel returns false.
		Assert.False(levels.LoadLevel(0, 5, 0, false));
	}

	[Fact]
	public void ScoreUsesTheMultiplierThatHitsRaiseAndAHitTakenResets()
	{
		ScoreManager score = ScoreManager.Instance;
		score.AddScore(100);
		// Enough attack events to raise the multiplier one level; the first 100 was scored at ×1
		// and the second at ×2, giving 100 + 200 = 300.
		for (int i = 0; i < score.HitsPerMultiplierLevel; i++)
			EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Attack));
		Assert.Equal(2f, score.CurrentMultiplier);
		score.AddScore(100);
		Assert.Equal(300f, score.CurrentScore);

		// A hit taken drops the multiplier back to 1 and clears the hit count.
		EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.HitInterrupt));
		Assert.Equal(1f, score.CurrentMultiplier);
		Assert.Equal(0, score.CurrentTotalHitCount);
	}

	[Fact]
	public void StaminaIsSpentWhenALevelStartsAndRefillsOverTime()
	{
		StaminaBridge stamina = StaminaBridge.Instance;
		// With a 10 s refill, the stamina spent at the start is not back at 9 s but is by 10.5 s.
		stamina.RefillSeconds = 10f;
		FlowToDelayParameters delay = ScriptableObject.CreateInstance<FlowToDelayParameters>();
		delay.DelayDuration = 100f;

		LevelManager.Instance.StartLevel(Level(delay));
		Assert.Equal(stamina.MaxStamina - stamina.NormalStaminaReduction, stamina.CurrentStamina);
		Host.RunSeconds(9f);
		Assert.False(stamina.AtFullStamina);
		Host.RunSeconds(1.5f);
		Assert.True(stamina.AtFullStamina);
	}

	/// <summary>
	/// A receiver that accepts every contact and counts the strikes it gets.
	/// </summary>
	class StrikeTarget : MonoBehaviour, StrikeReceiver
	{
		public int Strikes;
		public bool WillImpact(CombatContact contact) { return true; }
		public void ReceiveStrike(CombatContact contact) { Strikes++; }
	}

	[Fact]
	public void AProjectileFlyingAtItsTargetStrikesOnceWithinStrikeDistance()
	{
		GameObject thrower = new GameObject("Thrower");
		StrikeTarget target = new GameObject("Target").AddComponent<StrikeTarget>();
		target.transform.position = new Vector3(10f, 0f, 0f);
		ProjectileParameters parameters = ScriptableObject.CreateInstance<ProjectileParameters>();
		parameters.Prefab = new GameObject("Barrel");
		parameters.AttackParameters = ScriptableObject.CreateInstance<AttackParameters>();
		parameters.StrikeDistance = 1f;
		ProjectileMover_StraightLineParameters mover = ScriptableObject.CreateInstance<ProjectileMover_StraightLineParameters>();
		mover.Speed = 10f;
		// Mover and StrikeReceiver are not public, so reflection sets them.
		typeof(ProjectileParameters).GetField("Mover", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(parameters, mover);
		typeof(ProjectileParameters).GetField("StrikeReceiver", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(parameters, ScriptableObject.CreateInstance<ProjectileStrikeReceiver_NoResponseParameters>());

		Projectile projectile = new ProjectileFactory().ConstructProjectile(parameters, thrower.transform, default(AnalyticsAttributes.EnemyTypeHit.EnemyType));
		// Ten units away at speed 10, the projectile comes within the 1-unit strike distance at
		// about 0.9 s: no strike by 0.5 s, one by 1 s, and still one at 1.5 s.
		projectile.LaunchTowards(new TransformProjectileTarget(target.transform));
		Host.RunSeconds(0.5f);
		Assert.Equal(0, target.Strikes);
		Host.RunSeconds(0.5f);
		Assert.Equal(1, target.Strikes);
		Host.RunSeconds(0.5f);
		Assert.Equal(1, target.Strikes);
	}

	static FlowToLinearWaveParameters Wave(string enemyName)
	{
		GameObject enemy = new GameObject(enemyName);
		enemy.tag = "Enemy";
		enemy.SetActive(false);
		FlowToLinearWaveParameters wave = ScriptableObject.CreateInstance<FlowToLinearWaveParameters>();
		wave.Enemies = new List<GameObject> { enemy };
		wave.MaxEnemiesOnscreen = 1;
		return wave;
	}

	static GameObject KillTheEnemyAndWaitForTheNext()
	{
		GameObject killed = GameObject.FindGameObjectWithTag("Enemy");
		Object.Destroy(killed);
		// Destroy takes effect later in the frame, so this waits up to 2 s until the tagged object
		// found is no longer the killed one; the returned enemy may be null if none came.
		Host.RunUntil(() => GameObject.FindGameObjectWithTag("Enemy") != killed, 2f);
		return GameObject.FindGameObjectWithTag("Enemy");
	}

	[Fact]
	public void AnEndlessRunStartsAtThePickedWaveAndScalesEnemiesEveryNWaves()
	{
		// An EndlessStart modifier of 1 starts the run at the easy chain's second wave, Easy2.
		CustomisationPlayer.GetPersistentInstance().GetPermanentBuffs().Add(new CustomisationPlayer.ModifierUpgrade { toWhat = CustomisationPlayer.ModifierToWhat.EndlessStart, modifier = 1 });
		Player().AddComponent<PlayerController>();
		// One scale step every two completed waves, adding 0.5 to health and 0.25 to damage: after
		// Easy2 and Medium1 the multipliers become 1.5 and 1.25, and the third completed wave
		// leaves them there.
		FlowEndlessRunnerParameters endless = LevelRunTests.EndlessRunner(new List<FlowParameters> { Wave("Easy1"), Wave("Easy2") },
			new List<FlowParameters> { Wave("Medium1") }, new List<FlowParameters> { Wave("Hard1") }, 2, 0.5f, 0.25f);
		EnemyScaleUpManager scale = EnemyScaleUpManager.Instance;

		LevelManager.Instance.StartLevel(Level(endless));
		Host.Frames(2);
		Assert.StartsWith("Easy2", GameObject.FindGameObjectWithTag("Enemy").name);
		Assert.StartsWith("Medium1", KillTheEnemyAndWaitForTheNext().name);
		Assert.Equal(1f, scale.CurrentScaleUp.healthMultiplier);
		Assert.StartsWith("Hard1", KillTheEnemyAndWaitForTheNext().name);
		Assert.Equal(1.5f, scale.CurrentScaleUp.healthMultiplier);
		Assert.Equal(1.25f, scale.CurrentScaleUp.damageMultiplier);
		Assert.StartsWith("Hard1", KillTheEnemyAndWaitForTheNext().name);
		Assert.Equal(1.5f, scale.CurrentScaleUp.healthMultiplier);
	}

	[Fact]
	public void KillsCompleteAFloorsObjectiveAndOnlyCompletedOnesCountInItsReward()
	{
		ObjectiveManager objectives = ObjectiveManager.Instance;
		List<string> progress = new List<string>();
		objectives.OnObjectiveProgress += c => progress.Add(c.Reference);

		Assert.True(LevelManager.Instance.SetLatestLevelData(0, 0, 1, false));
		EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Attack));
		for (int i = 0; i < 6; i++) EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Kill));

		// Only five of the six kills report progress, so reports stop once the kill count is met;
		// the single attack leaves OBJ_HIT10 unfinished.
		Assert.Equal(new[] { "OBJ_HIT10", "OBJ_KILL5", "OBJ_KILL5", "OBJ_KILL5", "OBJ_KILL5", "OBJ_KILL5" }, progress);
		Assert.True(objectives.CurrentObjectives.GetObjective(0).Completed);
		Assert.Equal(500, objectives.GetThisLevelsRewards());
	}

	[Fact]
	public void TheAntiTamperCheckFailsHereSoDemo1ShowsItsNoticeAndQuits()
	{
		GameObject notice = new GameObject("FakeNotice");
		notice.SetActive(false);
		new GameObject("Protect").AddComponent<Demo1>().text = notice;
		// The notice turns active by 3.2 s with no quit yet; the quit request follows within a
		// further 2.2 s.
		Host.RunSeconds(3.2f);
		Assert.True(notice.activeSelf);
		Assert.False(Host.QuitRequested);
		Host.RunSeconds(2.2f);
		Assert.True(Host.QuitRequested);
	}
}
