/*
 * Lets a projectile be broken by strikes whose attack carries any of the configured tags. A
 * breaking strike marks the contact as impacted, swaps the projectile's mover for the break mover,
 * disarms the projectile's impact and schedules the break actions on the bridge.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


public class ProjectileStrikeReceiver_BreakOnHit : ProjectileStrikeReceiver
{
	public ProjectileStrikeReceiver_BreakOnHit(Projectile projectile, ProjectileBridge bridge, IEnumerable<AttackTag> breakTags, IEnumerable<ScheduledGameObjectAction> actions, ProjectileMover mover)
	{
		Projectile = projectile;
		Bridge = bridge;
		BreakTags = breakTags;
		Actions = actions;
		Mover = mover;
	}
		
	public void ReceiveStrike(CombatContact contact)
	{
		if (WillImpact(contact))
		{
			contact.Impacted = true;
			Projectile.ReplaceMover(Mover);
			Projectile.StopImpacting();
			Bridge.ScheduleGameObjectActions(Actions);
		}
	}
	
	public bool WillImpact(CombatContact contact)
	{
		// One matching tag is enough, and an empty BreakTags never breaks.
		return BreakTags.Any(tag => contact.Attack.AttackParameters.TagsNew.Contains(tag));
	}
	
	Projectile Projectile;
	ProjectileBridge Bridge;
	IEnumerable<AttackTag> BreakTags;
	IEnumerable<ScheduledGameObjectAction> Actions;
	ProjectileMover Mover;
}
