/*
 * Serializable data for one enemy kind: how it reacts to strikes, a normal state tag, a list
 * pairing state tags with state parameters, health, score and timing values, and camera pan
 * overrides. The code here only declares fields and their defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using static AnalyticsAttributes.EnemyTypeHit;

[System.Serializable]
public class StrikeReceiverParameters
{
	public bool UnInterruptable;
	public bool InterruptableAfterSkillEvade = true;
	public float DamageWhileUnInterruptable = 0.1f;
}

public class EnemyParameters : ScriptableObject
{
	[System.Serializable]
	public class TaggedEnemyState
	{
		#region Attributes
		[ObjectAsType("Parameters/Names/EnemyStateTags")]
		public EnemyStateTag State;
		public EnemyState Parameters;
		#endregion
	}

	public EnemyType AnalyticsEnemyType;
	public StrikeReceiverParameters StrikeReceiverParams;
	[ObjectAsType("Parameters/Names/EnemyStateTags")]
	public EnemyStateTag NormalStateTag;
	public List<TaggedEnemyState> States;
	public float ScoreOnDeath = 1f;
	public float MaxHealth = 200f;
	public float ResponseBufferRange = 0.25f;
	public float DeathMaxComboTime = 5f;
	/// <summary>
	/// Starts as an empty array rather than null, so a new asset has zero pan overrides.
	/// </summary>
	public CameraOverrideParameters[] PanOverrides = new CameraOverrideParameters[0];
}
