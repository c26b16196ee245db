/*
 * Bundles a reaction's parameters with the combat contact that triggered it, and exposes the
 * contact's victim and attack directly, so a reaction handler needs only this one object.
 */
using UnityEngine;

public class CombatReaction : CombatContextInterface, CombatContactProvider
{
	public CombatReaction(ReactionParameters rctParams, CombatContact contact)
	{
		this.ReactionParameters = rctParams;
		Contact = contact;
	}
	
	public ReactionParameters ReactionParameters { get; private set; }
	public CombatContact Contact { get; private set; }
	public GameObject Victim { get { return Contact.Victim; } }
	public CombatAttack Attack { get { return Contact.Attack; } }
}
