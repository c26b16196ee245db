/*
 * Moves toward the object found by TargetTag. Run looks the target up afresh each time, and
 * UpdateLocation copies its position into Location before the base movement starts.
 */
using UnityEngine;

[AddComponentMenu("Action/Character/Move To Target")]
[RequireComponent(typeof(RootMotionComputer))]
[RequireComponent(typeof(Animation))]
public class ActionMoveToTarget : ActionMoveToLocation
{
	protected GameObject target;

	public string TargetTag = "Player";

	public override System.Collections.IEnumerator Run(GameObject gameObject)
	{
		// If no object has the tag, target is null and Location keeps its last value.
		target = GameObject.FindGameObjectWithTag(TargetTag);
		return base.Run(gameObject);
	}

	protected override void UpdateLocation()
	{
		if (target != null)
		{
			Location = target.transform.position;
		}
	}
}
