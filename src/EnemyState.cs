using UnityEngine;

/// <summary>
/// What an enemy can do in one of its states: the attacks it picks from, the reactions it plays
/// when struck and the pause between its attacks.
/// </summary>
public class EnemyState : ScriptableObject
{
	[EditInlineNew(typeof(AttackSelectorInterface))]
	public Object Attacks;
	[EditInlineNew(typeof(ReactionSelectorInterface))]
	public Object Reactions;
	public float TimeBetweenAttacks = 1f;

	public AttackSelectorInterface AttackSelector { get { return Attacks as AttackSelectorInterface; } }
	public ReactionSelectorInterface ReactionSelector { get { return Reactions as ReactionSelectorInterface; } }

	public bool HasAttacks()
	{
		return AttackSelector != null && AttackSelector.HasAttacks();
	}
}
