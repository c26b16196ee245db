using UnityEngine;

/// <summary>
/// What the player can do in one of its states: the attacks its input picks from and the
/// reactions it plays when struck.
/// </summary>
public class PlayerState : ScriptableObject
{
	[EditInlineNew(typeof(AttackSelectorInterface))]
	public Object Attacks;
	[EditInlineNew(typeof(ReactionSelectorInterface))]
	public Object Reactions;

	public AttackSelectorInterface AttackSelector { get { return Attacks as AttackSelectorInterface; } }
	public ReactionSelectorInterface ReactionSelector { get { return Reactions as ReactionSelectorInterface; } }
}
