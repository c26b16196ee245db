using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One attack by an attacker on a target: its parameters, the side it is made to, its damage and
/// the contacts its strikes made. It counts its strikes still to finish.
/// </summary>
public class CombatAttack : CombatContextInterface
{
	public CombatAttack(AttackParameters attackParameters, GameObject attacker, GameObject target)
		: this(attackParameters, attacker, target, attackParameters != null ? attackParameters.Damage : 0f)
	{
	}

	public CombatAttack(AttackParameters attackParameters, GameObject attacker, GameObject target, float damage)
	{
		AttackParameters = attackParameters;
		Attacker = attacker;
		Target = target;
		Damage = damage;
		Contacts = new List<CombatContact>();
		TargetSelector = new SingleTarget(target);
		AttackDirection = Facing.Undecided;
		if (attacker != null && target != null)
		{
			AttackDirection = target.transform.position.x < attacker.transform.position.x ? Facing.Left : Facing.Right;
		}
	}

	public AttackParameters AttackParameters { get; private set; }
	public GameObject Attacker { get; private set; }
	public GameObject Target { get; private set; }
	public Facing AttackDirection { get; set; }
	public TargetSelector TargetSelector { get; set; }
	public List<CombatContact> Contacts { get; private set; }
	public float Damage { get; set; }
	public int StrikesPending { get; private set; }

	// The target is the victim the attack's conditions look at.
	public GameObject Victim { get { return Target; } }
	CombatAttack CombatContextInterface.Attack { get { return this; } }

	public bool AnyImpacted
	{
		get { return Contacts.Exists(c => c.Impacted); }
	}

	public CombatContact AddContact(GameObject victim, StrikeData strike)
	{
		CombatContact contact = new CombatContact(this, victim, strike);
		Contacts.Add(contact);
		return contact;
	}

	public void OnStrikeScheduled()
	{
		StrikesPending++;
	}

	public void OnStrikeFinished()
	{
		StrikesPending--;
	}
}
