using System;

/// <summary>
/// Something that happened in play or in the shops, handed to EventDistributor's listeners
/// (tutorial, achievements, challenges, combo recognition, enemy intros).
/// </summary>
public class GameplayEvent
{
	public enum Type
	{
		// Player input
		Swipe,
		Tap,
		Pickup,
		GunModeStarted,

		// Combat
		Attack,
		Kill,
		Combo,
		HitInterrupt,
		Evade,
		EvadeStarted,
		EvadeCancelled,
		SkillEvade,
		SkillEvadeStarted,

		// Enemies and projectiles coming into range
		EnemyInDistance,
		EnemyInDistanceLeft,
		EnemyInIntroDistance,
		EnemyInKickDistance,
		EnemyInKickDistanceLeft,
		EnemyInPunchDistance,
		EnemyInPunchDistanceLeft,
		BladeProjectileInEvadeDistanceHigh,
		BladeProjectileInEvadeDistanceHighLeft,
		BladeProjectileInEvadeDistanceLow,
		BladeProjectileInEvadeDistanceLowLeft,
		BarrelProjectileInStrikeDistance,
		BarrelProjectileInStrikeDistanceLeft,
		BarricadeAppeared,

		// Shops and progress
		Purchase,
		Upgrade,
		Collect,
		BadassRank,

		// Tutorial prompts
		AddGunTutorial,
		UnityTutorialTower2Floor1TextShow,
		unityAdd_BarrelTutorial,
		unityAdd_BarrelTutorialTextShow,
		unityTutorialSlowDownWeaponTime,
		unityaddTower2Floor1addDamageShow,
	}

	/// <summary>
	/// What a Purchase, Upgrade or Collect event is about (passed as additionalInfo).
	/// </summary>
	public enum PurchasedThing
	{
		Weapon,
		Clothing,
		Tattoo,
		Supplies,
		Value_Pack,
		Power,
		Defence,
		Cash,
	}

	public Type type;

	/// <summary>
	/// Whatever the event is about: the combat contact or attack, the enemy or projectile
	/// GameObject, the swipe or facing, the completed combo, a PurchasedThing; may be null.
	/// </summary>
	public object additionalInfo;

	/// <summary>
	/// A number going with the event: an item index, an upgrade count, an amount collected; 0 when
	/// it has none.
	/// </summary>
	public int additionalValue;

	public GameplayEvent(Type type)
		: this(type, null, 0)
	{
	}

	public GameplayEvent(Type type, object additionalInfo)
		: this(type, additionalInfo, 0)
	{
	}

	public GameplayEvent(Type type, object additionalInfo, int additionalValue)
	{
		this.type = type;
		this.additionalInfo = additionalInfo;
		this.additionalValue = additionalValue;
	}
}
