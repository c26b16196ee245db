/*
 * Describes a hit reaction and acts as its own selector, since SelectReaction returns itself. Play
 * asks the victim's CombatController, adding one if absent, to carry out a CombatReaction built
 * from these settings and the contact. Impacted is always true.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReactionParameters : ScriptableObject, ReactionInterface, ReactionSelectorInterface
{
	public AnimationClip AnimationToPlay;
	public float AnimationBlendTime;
	public float BreakoutTime;
	
	public bool Additive;
	public List<ScheduledCombatAction> Actions2;
	
	public ReactionInterface SelectReaction(CombatContact contact)
	{
		return this;
	}
	
	public void Play(CombatContact contact)
	{
		CombatController combatController = contact.Victim.GetOrCreateComponent<CombatController>();
		combatController.RequestReaction(new CombatReaction(this, contact));
	}
	
	public bool Impacted
	{
		get { return true; }
	}
}
