using UnityEngine;

/// <summary>
/// What the player can do in one of its states: the attacks its input picks from, the
/// reactions it plays when struck, and the actions run on entering it (e.g. failing the level
/// on death).
/// </summary>
public class PlayerState : ScriptableObject
{
	[EditInlineNew(typeof(AttackSelectorInterface))]
	public Object Attacks;
	[EditInlineNew(typeof(ReactionSelectorInterface))]
	public Object Reactions;
	public ScheduledGameObjectAction[] EnterActions = new ScheduledGameObjectAction[0];

	public AttackSelectorInterface AttackSelector { get { return Attacks as AttackSelectorInterface; } }
	public ReactionSelectorInterface ReactionSelector { get { return Reactions as ReactionSelectorInterface; } }
}
