/*
 * References to the player's normal and dead states, plus MaxTargetDistance, which defaults to 2.
 */
using UnityEngine;

public class PlayerParameters : ScriptableObject
{
	#region Attributes
	[ObjectAsType("Parameters/Player/PlayerStates")]
	public PlayerState NormalState;
	[ObjectAsType("Parameters/Player/PlayerStates")]
	public PlayerState DeadState;
	public float MaxTargetDistance = 2f;
	#endregion
}
