/*
 * A condition that holds when the object's squared distance to a tagged target falls within the
 * squared min–max range. The target is looked up by tag only while the cached reference is null.
 */
using UnityEngine;

public class ActionCond_IsTargetWithinDistance : ScriptableObject, ConditionInterface<GameObject>
{
	protected GameObject target;

	public string TargetTag = "Player";

	public float MinDistance = 1f;

	public float MaxDistance = 1f;

	public bool IsValid(GameObject go)
	{
		if (target == null)
		{
			target = GameObject.FindGameObjectWithTag(TargetTag);
		}
		if (target != null)
		{
			float num = Vector3.SqrMagnitude(target.transform.position - go.transform.position);
			// Squares are compared so no square root is needed. For example, Min 1 and Max 3
			// accept squared distances from 1 to 9.
			return num >= NTMaths.Square(MinDistance) && num <= NTMaths.Square(MaxDistance);
		}
		return false;
	}
}
