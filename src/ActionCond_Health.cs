/*
 * Condition that is true only when the object has a CombatHealth whose health is strictly above
 * MinHealth.
 */
using UnityEngine;

public class ActionCond_Health : ScriptableObject, ConditionInterface<GameObject>
{
	public float MinHealth = 0.0f;

	public bool IsValid( GameObject go )
	{
		CombatHealth combatHealth = go.GetComponent<CombatHealth>();
		return combatHealth != null && combatHealth.CurrentHealth > MinHealth;
	}
}
