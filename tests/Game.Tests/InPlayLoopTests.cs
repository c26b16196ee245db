/*
 * Tests that build the game's start objects, put a scene player and enemies in place, and run the
 * host's frame loop to check the enemies' looping behaviours and the in-match damage boost. Enemy
 * builds each enemy from CombatTests' prefab, and LoopingEnemy and SingleBehaviourEnemy each add
 * one kind of behaviour component to it. Turns watches the combat token frame by frame and counts
 * the attacks each enemy makes, using its AttackFinished event. Punch plays a single tap through
 * the host's touch input. Exceptions passed to Debug.Logged are collected, and a test fails if any
 * are found.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Play from the start's objects: enemies looping their behaviours, and the in-match damage boost.
public class InPlayLoopTests : HostTest
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts with the boot objects created
	/// and one frame already run.
	/// </summary>
	public InPlayLoopTests()
	{
		Boot.CreateBootObjects();
		Host.Frame();
	}

	// An enemy as a scene builds it: its behaviour sequence, looping, from the game's behaviour components.
	static EnemyController LoopingEnemy(float x, params BehaviourFactoryInterface[] behaviours)
	{
		return Enemy(x, CombatTests.Attacks(CombatTests.Attack(1f, 1.5f)), go => go.AddComponent<AIBehaviourComponent_Sequence>().BehaviourList = behaviours);
	}

	// An enemy with its normal state's attacks and only the given behaviour.
	static EnemyController SingleBehaviourEnemy(float x, AttackList attacks, BehaviourFactoryInterface behaviour)
	{
		return Enemy(x, attacks, go => go.AddComponent<AIBehaviourComponent_Single>().SingleBehaviour = behaviour);
	}

	/// <summary>
	/// The object is made active only after its movement, attacks, behaviour and position are set,
	/// so all of these are in place when it becomes active.
	/// </summary>
	static EnemyController Enemy(float x, AttackList attacks, System.Action<GameObject> addBehaviour)
	{
		GameObject go = CombatTests.EnemyPrefab("Enemy", null);
		go.AddComponent<MovementController>();
		go.GetComponent<EnemyController>().EnemyParameters.States[0].Parameters.Attacks = attacks;
		addBehaviour(go);
		go.transform.position = new Vector3(x, 0f, 0f);
		go.SetActive(true);
		return go.GetComponent<EnemyController>();
	}

	// Each enemy's turns at the token: the attacks it made while holding it, a turn ending when it gives it back.
	static List<int>[] Turns(EnemyController[] enemies, float seconds)
	{
		// Sized for exactly two enemies, so the array passed in must hold two and any extra ones
		// are ignored.
		List<int>[] turns = { new List<int>(), new List<int>() };
		int[] attacks = new int[2];
		bool[] held = new bool[2];
		for (int i = 0; i < 2; i++)
		{
			// A copy of i for each lambda, because all the handlers share one loop variable and
			// would otherwise all count for index 2.
			int n = i;
			enemies[i].GetComponent<CombatAttackComponent>().AttackFinished += a => attacks[n]++;
		}
		Host.RunUntil(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				// A turn is recorded on the first frame the enemy is seen without the token after
				// holding it. It gets every attack counted since the previous turn ended, or since
				// the start for the first turn. For example, if it holds the token and two attacks
				// finish, the turn records 2.
				if (held[i] && !enemies[i].HasCombatToken) { turns[i].Add(attacks[i]); attacks[i] = 0; }
				held[i] = enemies[i].HasCombatToken;
			}
			// Returning false makes RunUntil use the whole time span. A turn still holding the
			// token when the time runs out is not recorded.
			return false;
		}, seconds);
		return turns;
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TwoEnemiesLoopingAnAttackRunKeepTakingTurns(bool multiAttack)
	{
		InPlayTests.ScenePlayer();
		AIBehaviour_MultiAttackMaintainParameters maintain = ScriptableObject.CreateInstance<AIBehaviour_MultiAttackMaintainParameters>();
		maintain.NumAttacksForRetreat = 2;
		BehaviourFactoryInterface then = multiAttack ? maintain : ScriptableObject.CreateInstance<AIBehaviour_ToFormationParameters>();
		EnemyController[] enemies = { LoopingEnemy(-3f, ScriptableObject.CreateInstance<AIBehaviour_SingleAttackRunParameters>(), then),
			LoopingEnemy(-4f, ScriptableObject.CreateInstance<AIBehaviour_SingleAttackRunParameters>(), then) };
		List<string> errors = new List<string>();
		System.Action<LogType, string> record = (type, text) => { if (type == LogType.Exception) errors.Add(text); };
		Debug.Logged += record;
		List<int>[] turns;
		try { turns = Turns(enemies, 40f); }
		finally { Debug.Logged -= record; }

		Assert.Empty(errors);
		// The run makes one attack a turn, the multi-attack two.
		foreach (List<int> made in turns)
		{
			// Each enemy must have had at least six completed turns within the 40 seconds.
			Assert.True(made.Count >= 6);
			// The sequence alternates between the run and the next behaviour. With multiAttack the
			// turns read 1, 2, 1, 2 and so on; with the formation behaviour every turn reads 1.
			for (int i = 0; i < made.Count; i++) Assert.Equal(multiAttack && i % 2 == 1 ? 2 : 1, made[i]);
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AnEnemyWithNoAttackToPickGivesTheTokenOnToAnArmedOne(bool multiAttack)
	{
		CombatHealth player = InPlayTests.ScenePlayer().GetComponent<CombatHealth>();
		// Its normal state's attack list is empty, so its attack selection is null.
		SingleBehaviourEnemy(-3f, CombatTests.Attacks(), multiAttack ? ScriptableObject.CreateInstance<AIBehaviour_MultiAttackMaintainParameters>() : ScriptableObject.CreateInstance<AIBehaviour_SingleAttackRunParameters>());
		SingleBehaviourEnemy(3f, CombatTests.Attacks(CombatTests.Attack(1f, 1.5f)), ScriptableObject.CreateInstance<AIBehaviour_SingleAttackRunParameters>());
		List<string> errors = new List<string>();
		System.Action<LogType, string> record = (type, text) => { if (type == LogType.Exception) errors.Add(text); };
		Debug.Logged += record;
		// Only the armed enemy can hurt the player, so any loss of health shows that the token
		// reached it within 20 seconds.
		try { Assert.True(Host.RunUntil(() => player.CurrentHealth < player.MaxHealth, 20f)); }
		finally { Debug.Logged -= record; }

		Assert.Empty(errors);
	}

	[Fact]
	public void AnEnemyMaintainingItsAttacksMakesItsFullCountOnEveryRun()
	{
		InPlayTests.ScenePlayer();
		AIBehaviour_MultiAttackMaintainParameters maintain = ScriptableObject.CreateInstance<AIBehaviour_MultiAttackMaintainParameters>();
		maintain.NumAttacksForRetreat = 2;
		AttackList attacks = CombatTests.Attacks(CombatTests.Attack(1f, 1.5f));
		EnemyController[] enemies = { SingleBehaviourEnemy(-3f, attacks, maintain), SingleBehaviourEnemy(-4f, attacks, maintain) };

		foreach (List<int> made in Turns(enemies, 40f))
		{
			Assert.True(made.Count >= 2);
			Assert.All(made, n => Assert.Equal(2, n));
		}
	}

	/// <summary>
	/// The touch begins on one frame and ends on the next. Touches are then cleared and half a
	/// second of frames runs before the caller reads the enemy's health.
	/// </summary>
	static void Punch()
	{
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Host.SetTouches(Host.MakeTouch(phase, new Vector2(700f, 300f)));
			Host.Frame();
		}
		Host.SetTouches();
		Host.RunSeconds(0.5f);
	}

	[Fact]
	public void ABoughtDamageBoostGivesFourfoldPunchesForItsTwentySecondsThenSingleAgain()
	{
		InPlayTests.ScenePlayer();
		CombatHealth enemy = CombatTests.MakeEnemy(1f, null).GetComponent<CombatHealth>();
		// The floor's HUD: the top bar, and the power-up control whose boost text counts the boost down.
		new GameObject("TopBarController").AddComponent<PlayMakerFSM>();
		UnityIngameControl control = new GameObject("unitycontrol").AddComponent<UnityIngameControl>();
		for (int i = 0; i < 4; i++) control.TestLabel.Add(new GameObject("Count" + i).AddComponent<UILabel>());
		control.PowerTextObj = new GameObject("PowerText");
		control.PowerTextObj.SetActive(false);
		control.PowerTextObj.AddComponent<UILabel>();
		control.PowerTextObj.AddComponent<unityTimerCouter>().unityControl = control.gameObject;
		control.FsminTutorial = new GameObject("Tutorial").AddComponent<PlayMakerFSM>();
		control.UnityAddPatircularGameObject = new GameObject("BoostEffect");
		Host.Frame();

		// Bought in the match: the activity's purchase answers paid and the boost is used at once.
		AndroidJavaObject.NextPurchaseAnswersPaid = true;
		AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 11);
		Host.Frames(2);
		float start = Time.time;
		Punch();
		Assert.Equal(60f, enemy.CurrentHealth);

		// The boost is over once its text object is hidden. The time is measured from just after
		// the purchase, so the first Punch's half second falls within the expected 20 to 21
		// seconds.
		Assert.True(Host.RunUntil(() => !control.PowerTextObj.activeSelf, 25f));
		Assert.InRange(Time.time - start, 20f, 21f);
		Punch();
		// The drop from 60 to 50 is a single punch again.
		Assert.Equal(50f, enemy.CurrentHealth);
	}
}
