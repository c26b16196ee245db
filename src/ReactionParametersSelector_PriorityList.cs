/*
 * Chooses a reaction by walking an ordered list of condition and selector pairs and delegating to
 * the first entry whose condition passes. Because an entry's selector can be another list, choices
 * can nest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ReactionParametersSelector_PriorityList : ScriptableObject, ReactionSelectorInterface
{
	[Serializable]
	public class ConditionalReaction
	{
		[SerializeField][EditInlineNew(typeof(ConditionInterface<CombatContextInterface>))]
		UnityEngine.Object Condition;
		public ConditionInterface<CombatContextInterface> ConditionInterface { get {return Condition as ConditionInterface<CombatContextInterface>;} }
		
		[SerializeField][EditInlineNew(typeof(ReactionSelectorInterface))]
		UnityEngine.Object Reaction;
		public ReactionSelectorInterface ReactionSelector { get { return Reaction as ReactionSelectorInterface; } }
	}
	
	public List<ConditionalReaction> Reactions;
	
	public ReactionInterface SelectReaction(CombatContact contact)
	{
		foreach (ConditionalReaction conditionalReaction in Reactions)
		{
			// An entry with no condition, or with an asset that is not a matching condition,
			// always matches, so it acts as a catch-all and hides every entry after it. A matching
			// entry whose selector is missing or of the wrong type is null here. If nothing
			// matches, the result is null.
			if (conditionalReaction.ConditionInterface == null || conditionalReaction.ConditionInterface.IsValid(contact))
			{
				return conditionalReaction.ReactionSelector.SelectReaction(contact);
			}
		}
		return null;
	}
}
