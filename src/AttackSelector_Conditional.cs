/*
 * Chooses attacks by running conditions against an attack selection context. The context carries
 * the requested height and direction, plus a placeholder attack that pairs the attacker with the
 * victim. The conditional selector checks each entry's condition in list order. For every entry
 * that passes, it yields what that entry's nested selector returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AttackSelectionContext : CombatContextInterface
{
	public AttackHeight AttackHeight;
	public AttackDirection AttackDirection;
	
		public CombatAttack Attack
	{
		get;
		private set;
	}
	
		public GameObject Victim
	{
		get;
		private set;
	}
	
	public AttackSelectionContext (AttackHeight atkHeight, AttackDirection atkDirection, GameObject attacker, GameObject victim)
	{
		AttackHeight = atkHeight;
		AttackDirection = atkDirection;
		
		// The attack has null parameters and 0f, giving conditions an attacker and victim to test
		// before any attack is chosen.
		Attack = new CombatAttack ((AttackParameters)null, attacker, victim, 0f);
		Victim = victim;
	}
}

public class AttackSelector_Conditional
	: ScriptableObject
	, AttackSelectorInterface
{
	public List<ConditionalAttack> Attacks;
	
	[System.Serializable]
	public class ConditionalAttack
	{
		[EditInlineNew(typeof(ConditionInterface<CombatContextInterface>))]
		public UnityEngine.Object Condition;
		
		[EditInlineNew(typeof(AttackSelectorInterface))]
		public UnityEngine.Object Attack;
	}
	
	public System.Collections.Generic.IEnumerable<AttackParameters> SelectAttack(AttackSelectionContext context)
	{
		foreach(var attack in Attacks)
		{
			// Conditions are checked lazily as the caller enumerates, so several passing entries
			// can each contribute attacks.
			if((attack.Condition as ConditionInterface<CombatContextInterface>).IsValid(context))
			{
				var selector = attack.Attack as AttackSelectorInterface;
				foreach(var atkParams in selector.SelectAttack(context))
				{
					yield return atkParams;
				}
			}
		}
	}
	
	public bool HasAttacks() {
		// Conditions are ignored here, so this is true if any nested selector has attacks, even
		// one that would fail its condition now.
		foreach (var attack in Attacks) {
			AttackSelectorInterface selector = attack.Attack as AttackSelectorInterface;
			if (selector.HasAttacks()) {
				return true;
			}
		}
		return false;
	}
}
