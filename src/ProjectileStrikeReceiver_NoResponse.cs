/*
 * Strike receiver that ignores every strike and reports no impact; Projectile switches to it once
 * it attacks a target.
 */
using UnityEngine;


public class ProjectileStrikeReceiver_NoResponse : ProjectileStrikeReceiver
{
	public ProjectileStrikeReceiver_NoResponse() {}

	public void ReceiveStrike(CombatContact contact) {}
	
	public bool WillImpact(CombatContact contact)
	{
		return false;
	}
}
