/*
 * Combat tests built on bare player and enemy objects. Their AttackParameters, player state and
 * enemy state are all made as ScriptableObject instances in code. The internal static helpers
 * Attack, Attacks, MakePlayer, MakeEnemy and EnemyPrefab let other test classes reuse the same
 * setup. Objects are built inactive and switched on only after their fields are set, so their
 * wake-up code sees the configured parameters. Host then runs frames or game seconds until strikes
 * land, combat tokens move or scheduled actions fire. Tests cover tap attacks, enemy approach and
 * token sharing, evading, punch multipliers, conditional actions and achievement saving.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CombatTests : HostTest
{
	/// <summary>
	/// Builds one attack with a single strike at 0.2 s whose reach equals its range. That is why
	/// the tests' 0.5-second runs cover one full hit.
	/// </summary>
	internal static AttackParameters Attack(float damage, float range)
	{
		AttackParameters attack = ScriptableObject.CreateInstance<AttackParameters>();
		attack.Damage = damage;
		attack.AttackRange = range;
		attack.Direction = AttackDirection.Unknown;
		attack.Strikes = new[] { new StrikeData { Time = 0.2f, MaxDistance = range } };
		attack.Actions2 = new List<ScheduledCombatAction>();
		attack.DelayReactionWindow = new TimeWindow();
		return attack;
	}

	internal static AttackList Attacks(params AttackParameters[] attacks)
	{
		AttackList list = ScriptableObject.CreateInstance<AttackList>();
		list.Attacks = attacks;
		return list;
	}

	/// <summary>
	/// The object is tagged "Player" and kept inactive until its parameters exist. With a null
	/// attack, its normal state has no attacks and it can only be hit.
	/// </summary>
	internal static PlayerController MakePlayer(AttackParameters attack)
	{
		GameObject go = new GameObject("Player");
		go.tag = "Player";
		go.SetActive(false);
		PlayerController player = go.AddComponent<PlayerController>();
		player.Parameters = ScriptableObject.CreateInstance<PlayerParameters>();
		player.Parameters.NormalState = ScriptableObject.CreateInstance<PlayerState>();
		player.Parameters.NormalState.Attacks = attack != null ? Attacks(attack) : null;
		go.AddComponent<PlayerStrikeReceiver>();
		go.AddComponent<EvadeController>();
		go.SetActive(true);
		return player;
	}

	// An enemy at x; with an attack it moves and runs the single-attack-run behaviour.
	internal static EnemyController MakeEnemy(float x, AttackParameters attack)
	{
		GameObject go = EnemyPrefab("Enemy", attack);
		go.transform.position = new Vector3(x, 0f, 0f);
		go.SetActive(true);
		return go.GetComponent<EnemyController>();
	}

	// An enemy, not yet woken: 100 health; with an attack it moves and runs the single-attack-run behaviour.
	internal static GameObject EnemyPrefab(string name, AttackParameters attack)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		// Without an attack the enemy gets no MovementController and no AI behaviour, so it stands
		// still as a target.
		if (attack != null) go.AddComponent<MovementController>();
		go.AddComponent<CombatController>();
		EnemyController enemy = go.AddComponent<EnemyController>();
		EnemyParameters parameters = ScriptableObject.CreateInstance<EnemyParameters>();
		parameters.NormalStateTag = ScriptableObject.CreateInstance<EnemyStateTag>();
		EnemyState state = ScriptableObject.CreateInstance<EnemyState>();
		state.Attacks = attack != null ? Attacks(attack) : null;
		parameters.States = new List<EnemyParameters.TaggedEnemyState> { new EnemyParameters.TaggedEnemyState { State = parameters.NormalStateTag, Parameters = state } };
		parameters.MaxHealth = 100f;
		enemy.EnemyParameters = parameters;
		if (attack != null) go.AddComponent<AIBehaviourComponent_Single>().SingleBehaviour = ScriptableObject.CreateInstance<AIBehaviour_SingleAttackRunParameters>();
		return go;
	}

	[Fact]
	public void PlayerTapHitsEnemyInRangeAndTheKillIsAnnounced()
	{
		PlayerController player = MakePlayer(Attack(60f, 1.5f));
		EnemyController enemy = MakeEnemy(1f, null);
		EnemyController farEnemy = MakeEnemy(-3f, null);
		List<GameplayEvent> events = new List<GameplayEvent>();
		EventDistributor.Instance.RegisterDelegate(e => events.Add(e));
		CombatHealth health = enemy.GetComponent<CombatHealth>();

		// A tap at three quarters of the screen width attacks the enemy at x = 1, which is within
		// 1.5. 100 - 60 leaves 40.
		player.OnTapDetected(new Vector2(Screen.width * 0.75f, 10f));
		Host.RunSeconds(0.5f);
		Assert.Equal(40f, health.CurrentHealth);
		Assert.Contains(events, e => e.type == GameplayEvent.Type.Attack);

		player.OnTapDetected(new Vector2(Screen.width * 0.75f, 10f));
		// The second right tap finishes the enemy at 40. The left tap cannot reach farEnemy at x =
		// -3 with reach 1.5, so that enemy stays at 100.
		player.OnTapDetected(new Vector2(Screen.width * 0.25f, 10f));
		Host.RunSeconds(0.5f);
		Assert.True(health.IsDead);
		GameplayEvent kill = Assert.Single(events, e => e.type == GameplayEvent.Type.Kill);
		Assert.Same(enemy.gameObject, ((CombatContact)kill.additionalInfo).Victim);
		Assert.Equal(100f, farEnemy.GetComponent<CombatHealth>().CurrentHealth);
		// A dead enemy must also leave the coordinator's list of enemies.
		Assert.DoesNotContain(enemy, AICoordinator.Instance.AllEnemies);
	}

	[Fact]
	public void CoordinatedEnemyClosesInAndHitsThePlayer()
	{
		PlayerController player = MakePlayer(null);
		EnemyController enemy = MakeEnemy(5f, Attack(10f, 1.5f));
		CombatHealth health = player.GetComponent<CombatHealth>();
		List<GameplayEvent> events = new List<GameplayEvent>();
		EventDistributor.Instance.RegisterDelegate(e => events.Add(e));

		// The enemy starts at x = 5 and must close within reach before striking. Up to 6 seconds
		// are allowed, and one 10-damage hit leaves 90.
		Assert.True(Host.RunUntil(() => health.CurrentHealth < health.MaxHealth, 6f));
		Assert.Equal(90f, health.CurrentHealth);
		Assert.Contains(events, e => e.type == GameplayEvent.Type.HitInterrupt);
		Assert.True(Mathf.Abs(enemy.transform.position.x) < 1.5f);
		// The token must be given back after the attack ends.
		Assert.True(Host.RunUntil(() => !enemy.HasCombatToken, 3f));
	}

	[Fact]
	public void EvadeInTheWindowAvoidsTheHitAndBuffsThePlayer()
	{
		PlayerController player = MakePlayer(null);
		AttackParameters attack = Attack(10f, 1.5f);
		// The reaction window spans 0 to 0.3 s of the attack, so an up swipe right after the
		// attack starts falls inside it.
		attack.DelayReactionWindow = new TimeWindow { StartTime = 0f, StopTime = 0.3f };
		EnemyController enemy = MakeEnemy(1f, attack);
		CombatAttackComponent enemyAttack = enemy.GetComponent<CombatAttackComponent>();
		Assert.True(Host.RunUntil(() => enemyAttack.IsAttacking(), 3f));

		player.OnSwipeEnd(SwipeType.Up);
		Host.RunUntil(() => !enemyAttack.IsAttacking(), 2f);

		Assert.Equal(100f, player.GetComponent<CombatHealth>().CurrentHealth);
		// A dodge in the window leaves health at 100 and doubles the player's damage multiplier.
		Assert.Equal(2f, player.GetComponent<BuffsComponent>().DamageMultiplier);
	}

	[Fact]
	public void CoordinatorGivesTheSecondTokenToAnEnemyOnTheOtherSide()
	{
		MakePlayer(null);
		AttackParameters slow = Attack(1f, 1.5f);
		// With the strike at 10 s, no attack finishes within the 2.5-second run, so no token is
		// given back and the first assignment can be observed.
		slow.Strikes[0].Time = 10f;
		EnemyController leftOne = MakeEnemy(-2f, slow);
		EnemyController rightOne = MakeEnemy(2f, slow);
		EnemyController leftTwo = MakeEnemy(-3f, slow);

		Host.RunSeconds(2.5f);
		// Two enemies wait on the left and one on the right. The second token goes to the
		// right-side enemy, not to the second left one.
		Assert.True(leftOne.HasCombatToken);
		Assert.True(rightOne.HasCombatToken);
		Assert.False(leftTwo.HasCombatToken);
	}

	[Fact]
	public void TwoEnemiesOnOneSideTakeTurnsAtTheTokenAndBothHitThePlayer()
	{
		CombatHealth health = MakePlayer(null).GetComponent<CombatHealth>();
		EnemyController first = MakeEnemy(2f, Attack(10f, 1.5f)), second = MakeEnemy(3f, Attack(10f, 1.5f));

		Assert.True(Host.RunUntil(() => first.HasCombatToken || second.HasCombatToken, 2f));
		EnemyController other = first.HasCombatToken ? second : first;
		Assert.False(other.HasCombatToken);
		// Both enemies stand on the right. The second one has to wait until the first releases the
		// token, and two 10-damage hits leave 80.
		Assert.True(Host.RunUntil(() => other.HasCombatToken, 8f));
		Assert.False(first.HasCombatToken && second.HasCombatToken);
		Assert.True(Host.RunUntil(() => health.CurrentHealth == 80f, 6f));
	}

	[Fact]
	public void AStrikeAtATargetOutOfItsReachMisses()
	{
		PlayerController player = MakePlayer(Attack(60f, 1.5f));
		// At x = 1.8 the enemy is just past the strike's 1.5 reach.
		EnemyController enemy = MakeEnemy(1.8f, null);
		player.OnTapDetected(new Vector2(Screen.width * 0.75f, 10f));
		Host.RunSeconds(0.5f);
		Assert.Equal(100f, enemy.GetComponent<CombatHealth>().CurrentHealth);
	}

	[Fact]
	public void PunchDamageIsMultipliedByTheEvaluatorsPunchToken()
	{
		AttackTag punch = ScriptableObject.CreateInstance<AttackTag>(), kick = ScriptableObject.CreateInstance<AttackTag>();
		AttackParameters attack = Attack(10f, 1.5f);
		attack.TagsNew = new List<AttackTag> { punch };
		PlayerController player = MakePlayer(attack);
		player.InputCategories = ScriptableObject.CreateInstance<InputCategory>();
		player.InputCategories.tagCategories = new[] {
			new InputCategory.TagList { category = InputCategory.TagCategory.Punch, tags = new[] { punch } },
			new InputCategory.TagList { category = InputCategory.TagCategory.Kick, tags = new[] { kick } } };
		// Only the punch tag is on the attack, so the punch multiplier applies: 10 × 3 = 30, and
		// 100 - 30 = 70. The kick multiplier of 2 is not used.
		player.Initialize(new PlayerInitializationData { PunchPowerMultiplier = 3f, KickPowerMultiplier = 2f });
		EnemyController enemy = MakeEnemy(1f, null);

		player.OnTapDetected(new Vector2(Screen.width * 0.75f, 10f));
		Host.RunSeconds(0.5f);
		Assert.Equal(70f, enemy.GetComponent<CombatHealth>().CurrentHealth);
	}

	[Fact]
	public void AScheduledActionRunsAtItsTimeOnlyWhenItsConditionHolds()
	{
		GameObject door = new GameObject("Door");
		CharacterTag open = ScriptableObject.CreateInstance<CharacterTag>();
		door.AddComponent<CharacterTagsComponent>().AddTag(open);
		HasCharacterTag isOpen = ScriptableObject.CreateInstance<HasCharacterTag>();
		DoesNotHaveCharacterTag isShut = ScriptableObject.CreateInstance<DoesNotHaveCharacterTag>();
		isOpen.Tag = isShut.Tag = open;
		ActionController actions = door.AddComponent<ActionController>();
		foreach (string name in new[] { "Light", "Alarm" })
		{
			GameObject child = new GameObject(name);
			child.transform.parent = door.transform;
			child.SetActive(false);
			ActivateChildGameObject show = ScriptableObject.CreateInstance<ActivateChildGameObject>();
			show.ChildName = name;
			// Both actions are due at 1 s. The Light depends on the door having the tag, which it
			// has. The Alarm depends on the tag being absent.
			actions.ScheduleAction<GameObject>(1f, show, door, name == "Light" ? isOpen : isShut);
		}

		// At 0.8 s neither action is due; after 1.2 s only the Light's condition holds.
		Host.RunSeconds(0.8f);
		Assert.False(door.transform.Find("Light").gameObject.activeSelf);
		Host.RunSeconds(0.4f);
		Assert.True(door.transform.Find("Light").gameObject.activeSelf);
		Assert.False(door.transform.Find("Alarm").gameObject.activeSelf);
	}

	[Fact]
	public void AKillInPlayCompletesTheFirstKillAchievementAndItIsSaved()
	{
		// The boot objects include what records and saves achievements.
		Boot.CreateBootObjects();
		// 120 damage kills a 100-health enemy with one strike.
		PlayerController player = MakePlayer(Attack(120f, 1.5f));
		EnemyController enemy = MakeEnemy(1f, null);
		player.OnTapDetected(new Vector2(Screen.width * 0.75f, 10f));
		Host.RunSeconds(0.5f);
		Assert.True(enemy.GetComponent<CombatHealth>().IsDead);

		// Pausing writes achievement progress to PlayerPrefs: one kill done, 99 of 100 left,
		// purchases untouched.
		Host.Broadcast("OnApplicationPause", true);
		string saved = PlayerPrefs.GetString("AchievementState");
		Assert.Contains("|Achievement|ACH_KILL_1|SuccessesLeft|0", saved);
		Assert.Contains("|Achievement|ACH_KILL_100|SuccessesLeft|99", saved);
		Assert.Contains("|Achievement|ACH_PURCHASE_1|SuccessesLeft|1", saved);
	}

	[Fact]
	public void StoredAchievementProgressSurvivesAPauseBeforeTheListIsFilled()
	{
		// Stored progress is 42 kills left toward ACH_KILL_100.
		PlayerPrefs.SetString("AchievementState", "Version|3|Timestamp|01/01/2026 00:00:00|Achievement|ACH_KILL_100|SuccessesLeft|42");
		Boot.CreateBootObjects();
		Host.Broadcast("OnApplicationPause", true); // before the first Update fills the list

		// After a frame fills the list, a second pause must still write 42. An early pause must
		// not save defaults over the stored progress.
		Host.Frame(0.1f);
		Host.Broadcast("OnApplicationPause", true);
		Assert.Contains("|Achievement|ACH_KILL_100|SuccessesLeft|42", PlayerPrefs.GetString("AchievementState"));
	}
}
