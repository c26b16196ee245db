/*
 * Abstract asset base for conditions that subclasses evaluate against an owning GameObject.
 */
using UnityEngine;

public abstract class IGMConditionEvent : ScriptableObject
{
	public abstract bool Evaluate(GameObject owner);
}
