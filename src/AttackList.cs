/*
 * Holds a character's attack parameters and returns those matching the height and direction in a
 * selection context, plus a serializable start/stop time pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AttackTag : ScriptableObject {

}

public class AttackList
	: ScriptableObject
	, AttackSelectorInterface
{
	[InspectorTooltip("Attacks used by character.")]
	public AttackParameters[] Attacks;
	
	public System.Collections.Generic.IEnumerable<AttackParameters> SelectAttack(AttackSelectionContext context)
	{
		AttackHeight atkHeight = context.AttackHeight;
		AttackDirection atkDirection = context.AttackDirection;
		
		// Filtering is lazy and runs when the result is enumerated; Unknown on either the attack
		// or the request matches any value, so a request with Unknown height keeps every attack
		// whose direction matches.
		return Attacks.Where ((AttackParameters atkParams) => {
				return (atkParams.Height == atkHeight || atkParams.Height == AttackHeight.Unknown || atkHeight == AttackHeight.Unknown) &&(atkParams.Direction == atkDirection || atkParams.Direction == AttackDirection.Unknown|| atkDirection == AttackDirection.Unknown);
				
			});
	}

	public bool HasAttacks() {
		if (Attacks.Length>0) {
			return true;
		}
		return false;
	}
}

[System.Serializable]
public class TimeWindow
{
	public float StartTime = 0;
	public float StopTime = 0;
}
