/*
 * Plays a level from its boot objects with a player built from the shipped PlayerParameters and
 * InputCategory assets. Enemies are placed by x position, and touches are held for one frame each.
 * Each test checks the result of an input on enemy health, on events from EventDistributor, on the
 * persistent profile or on object positions. The worked numbers come from the shipped data: a
 * punch does 10 damage and a diagonal kick does 20.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Play from the start's objects: the level's player and enemies built as a scene builds them, played by touches.
public class InPlayTests : HostTest
{
	public InPlayTests()
	{
		Boot.CreateBootObjects();
		Host.Frame();
	}

	// The level's player: the game's components, its parameters and input categories from the shipped assets.
	internal static PlayerController ScenePlayer()
	{
		// The object stays inactive while parameters, input categories and components are added,
		// so they all start up together at SetActive(true).
		GameObject go = new GameObject("Player(Clone)");
		go.tag = "Player";
		go.SetActive(false);
		PlayerController player = go.AddComponent<PlayerController>();
		player.Parameters = Resources.Load<PlayerParameters>("Parameters/Player/PlayerParameters");
		player.InputCategories = Resources.Load<InputCategory>("Parameters/Input/InputCategory");
		go.AddComponent<PlayerStrikeReceiver>();
		go.AddComponent<EvadeController>();
		go.AddComponent<WeaponSelectionMode>();
		go.SetActive(true);
		return player;
	}

	/// <summary>
	/// Places an enemy at the given x and returns its health. Its health starts at 100 in the tests
	/// below.
	/// </summary>
	static CombatHealth Enemy(float x)
	{
		return CombatTests.MakeEnemy(x, null).GetComponent<CombatHealth>();
	}

	static void Touch(TouchPhase phase, float x, float y)
	{
		Host.SetTouches(Host.MakeTouch(phase, new Vector2(x, y)));
		Host.Frame();
		Host.SetTouches();
	}

	/// <summary>
	/// Three one-frame touches: start, halfway, end. For example, Swipe(480, 200, 0, 220) touches
	/// (480, 200), (480, 310) and (480, 420).
	/// </summary>
	static void Swipe(float x, float y, float dx, float dy)
	{
		Touch(TouchPhase.Began, x, y);
		Touch(TouchPhase.Moved, x + dx / 2f, y + dy / 2f);
		Touch(TouchPhase.Ended, x + dx, y + dy);
	}

	[Fact]
	public void ASwipeUpEvadesAndADiagonalSwipeKicks()
	{
		PlayerController player = ScenePlayer();
		CombatHealth enemy = Enemy(1f);
		Host.Frame();

		// A swipe straight up makes the player evade and leaves the enemy at full health.
		Swipe(480f, 200f, 0f, 220f);
		Assert.True(player.IsEvading);
		Host.RunSeconds(1f);
		Assert.Equal(100f, enemy.CurrentHealth);

		// A swipe up and to the right by (160, 160) is a kick that takes the enemy from 100 to 80.
		Swipe(400f, 200f, 160f, 160f);
		Host.RunSeconds(0.5f);
		Assert.Equal(80f, enemy.CurrentHealth);
	}

	[Fact]
	public void AHeldPunchPerkMultipliesTheLevelPlayersPunch()
	{
		CustomisationMgr.ConsumableType perk;
		CustomisationMgr.ConsumableGroup group;
		Assert.True(CustomisationMgr.GetFromCustomisationCentral().FindConsumableTypeAndGroup("SU_PUNCH_X1_5", out perk, out group));
		Assert.True(CustomisationPlayer.GetPersistentInstance().AcceptBoughtConsumable(group.effect, perk));
		ScenePlayer();
		CombatHealth enemy = Enemy(1f);
		Host.Frame();

		// A tap on the right side of the screen is a punch. 85 left means 15 damage: the 10 a
		// punch does in TwoPunchesOnAnEnemyScoreTheDoublePunchCombo, times 1.5.
		Touch(TouchPhase.Began, 700f, 300f);
		Touch(TouchPhase.Ended, 700f, 300f);
		Host.RunSeconds(0.5f);
		Assert.Equal(85f, enemy.CurrentHealth);
	}

	[Fact]
	public void ACircleDrawsTheEquippedWeaponWhoseShotTagsFiresSpendsAUseAndCoolsDown()
	{
		CustomisationPlayer profile = CustomisationPlayer.GetPersistentInstance();
		int uses = profile.GetEquippedWeaponAmmo();
		Assert.True(uses > 0 && !profile.IsEquippedWeaponOnCooldown);
		WeaponSelectionMode weapon = ScenePlayer().GetComponent<WeaponSelectionMode>();
		CombatHealth enemy = Enemy(1f);
		UILabel tags = new GameObject("Label_Tags").AddComponent<UILabel>();
		tags.gameObject.AddComponent<HUDWeaponTagAvailable>().TagLabel = tags;
		List<GameplayEvent> events = new List<GameplayEvent>();
		EventDistributor.Instance.RegisterDelegate(e => events.Add(e));
		Host.Frame();

		// The circle is centred on (480, 320) with radius 100. It starts at angle 0, that is (580,
		// 320), and takes 16 steps of π/8 back to the start. The last step ends the touch.
		Touch(TouchPhase.Began, 580f, 320f);
		for (int i = 1; i <= 16; i++)
			Touch(i < 16 ? TouchPhase.Moved : TouchPhase.Ended, 480f + 100f * Mathf.Cos(i * Mathf.PI / 8f), 320f + 100f * Mathf.Sin(i * Mathf.PI / 8f));
		Assert.True(weapon.Active);
		Assert.Contains(events, e => e.type == GameplayEvent.Type.GunModeStarted);
		// The tag label shows "*" while a weapon shot is available.
		Assert.Equal("*", tags.text);

		// A tap in weapon mode fires: 10 damage, one use spent, a cooldown over 29 seconds, and
		// weapon mode ends.
		Touch(TouchPhase.Began, 700f, 300f);
		Touch(TouchPhase.Ended, 700f, 300f);
		Host.Frame();
		Assert.False(weapon.Active);
		Assert.Equal(90f, enemy.CurrentHealth);
		Assert.Equal(uses - 1, profile.GetEquippedWeaponAmmo());
		Assert.True(profile.EquippedWeaponCooldownLeft > 29f);
	}

	class Taps : TapListener
	{
		public readonly List<string> Seen = new List<string>();
		public void OnTapDetected(Vector2 p) { Seen.Add("tap"); }
		public void OnSingleTapDetected(Vector2 p) { Seen.Add("single"); }
		public void OnDoubleTapDetected(Vector2 p) { Seen.Add("double"); }
	}

	[Fact]
	public void AHeldTouchIsASingleTapAndTheSwipeAfterItNoDoubleTap()
	{
		// A touch held for 0.3 seconds is still expected to count as a tap and then a single tap.
		PlayerController player = ScenePlayer();
		Taps taps = new Taps();
		TapDetector.RegisterListener(taps);

		Touch(TouchPhase.Began, 300f, 300f);
		Host.RunSeconds(0.3f);
		Touch(TouchPhase.Ended, 300f, 300f);
		Host.RunSeconds(1f);
		Assert.Equal(new[] { "tap", "single" }, taps.Seen);

		Swipe(300f, 300f, 0f, 220f);
		Assert.True(player.IsEvading);
		Host.RunSeconds(1f);
		Assert.DoesNotContain("double", taps.Seen);
	}

	[Fact]
	public void AThrownKnifeFliesAtItsMoversSpeed()
	{
		ScenePlayer();
		ProjectileParameters knife = ScriptableObject.CreateInstance<ProjectileParameters>();
		knife.Prefab = new GameObject("Knife");
		knife.AttackParameters = ScriptableObject.CreateInstance<AttackParameters>();
		ProjectileMover_StraightLineParameters mover = ScriptableObject.CreateInstance<ProjectileMover_StraightLineParameters>();
		mover.Speed = 4f;
		// Mover and StrikeReceiver are not settable from outside, so they are set by reflection.
		System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		typeof(ProjectileParameters).GetField("Mover", hidden).SetValue(knife, mover);
		typeof(ProjectileParameters).GetField("StrikeReceiver", hidden).SetValue(knife, ScriptableObject.CreateInstance<ProjectileStrikeReceiver_NoResponseParameters>());
		AIBehaviour_RangedAttackParameters ranged = ScriptableObject.CreateInstance<AIBehaviour_RangedAttackParameters>();
		ranged.ProjectileLauncherParameters = ScriptableObject.CreateInstance<ProjectileLauncherParameters>();
		ranged.ProjectileLauncherParameters.Launches = new[] { new ProjectileLauncherParameters.Launch { Projectile = knife } };
		ranged.Attacks = new[] { new AIBehaviour_RangedAttackParameters.Attack() };
		// The thrower is placed 10 units left of the player and deactivated while its ranged
		// behaviour is added, so the behaviour starts up with its parameters set.
		CombatHealth thrower = Enemy(-10f);
		thrower.gameObject.SetActive(false);
		AIBehaviourComponent_Ranged behaviour = thrower.gameObject.AddComponent<AIBehaviourComponent_Ranged>();
		behaviour.RangedBehaviour = ranged;
		behaviour.NoAmmoBehaviour = ScriptableObject.CreateInstance<AIBehaviour_SingleAttackRunParameters>();
		thrower.gameObject.SetActive(true);

		Assert.True(Host.RunUntil(() => GameObject.Find("Knife(Clone)") != null, 5f));
		Transform thrown = GameObject.Find("Knife(Clone)").transform;
		float start = thrown.position.x;
		Host.RunSeconds(0.5f);
		// At speed 4 the knife covers 4 × 0.5 = 2 units in half a second, checked to one decimal
		// place.
		Assert.Equal(2f, thrown.position.x - start, 1);
	}

	[Fact]
	public void TwoPunchesOnAnEnemyScoreTheDoublePunchCombo()
	{
		ScenePlayer();
		CombatHealth enemy = Enemy(1f);
		List<GameplayEvent> events = new List<GameplayEvent>();
		EventDistributor.Instance.RegisterDelegate(e => events.Add(e));
		Host.Frame();

		// Two punches, 0.3 seconds apart, take 10 each from the enemy's 100, leaving 80.
		for (int i = 0; i < 2; i++)
		{
			Touch(TouchPhase.Began, 700f, 300f);
			Touch(TouchPhase.Ended, 700f, 300f);
			Host.RunSeconds(0.3f);
		}
		Assert.Equal(80f, enemy.CurrentHealth);
		float before = ScoreManager.Instance.CurrentScore;
		Host.RunSeconds(1f);

		// Exactly one combo event is expected, with definition id 1. The score rises by 100 times
		// the current multiplier once a second has passed.
		GameplayEvent combo = Assert.Single(events, e => e.type == GameplayEvent.Type.Combo);
		Assert.Equal(1, ((Combo)combo.additionalInfo).Definition.id);
		Assert.Equal(before + 100f * ScoreManager.Instance.CurrentMultiplier, ScoreManager.Instance.CurrentScore);
	}
}
