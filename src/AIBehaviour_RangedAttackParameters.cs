/*
 * Holds the inspector settings for the ranged behaviour: the cycle of launch types with their
 * follow-up delays, ammo, throws per attack and the exit options.
 */
using UnityEngine;

public class AIBehaviour_RangedAttackParameters : BehaviourFactoryInterface
{
	[System.Serializable]
	public class Attack
	{
		[ObjectAsType("Parameters/Names/LaunchTypes")]
		public ProjectileLaunchType Type = default(ProjectileLaunchType);
		/// <summary>
		/// Subtracted by the deltaTime passed to Update, so it uses the same time unit.
		/// </summary>
		public float DelayTillNext = 1;

	}
	
	public float InitialDelay = 0;
	public ProjectileLauncherParameters ProjectileLauncherParameters = null;
	public AIBehaviour_RangedAttackParameters.Attack[] Attacks = null;
	/// <summary>
	/// Passed to the ProjectileLauncher as its starting ammo.
	/// </summary>
	public int TotalAmmo = 4;
	/// <summary>
	/// The number of shots before the behaviour gives up its combat token.
	/// </summary>
	public int ThrowsPerAttack = 2;
	public bool ExitWhenAttackComplete = false;

	public bool ConvertToMeleeWhenAlone = true;

	public bool ExitWhenOutOfAmmo = true;
	
	public override AIBehaviour ConstructBehaviour( GameObject Owner )
	{
		return new AIBehaviour_RangedAttack( this, Owner.GetComponent< EnemyController >() );
	}
}
