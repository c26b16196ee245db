/*
 * A coroutine action that turns a character flat toward Location, plays MoveAnim and waits one
 * fixed step at a time until it is closer than MinDistanceToMove. It then switches to IdleAnim.
 * Finish also switches to idle, so an interrupted run still ends idle. Subclasses refresh Location
 * through UpdateLocation, which runs once, before the loop.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Action/Character/Move To Location")]
[RequireComponent(typeof(RootMotionComputer))]
[RequireComponent(typeof(Animation))]
public class ActionMoveToLocation : ScriptableObject, ActionInterface<GameObject>
{
	private const int MoveAnimLayer = 0;

	public AnimData MoveAnim;

	public AnimData IdleAnim;

	public Vector3 Location;

	public float MinDistanceToMove;

	public float MaxDistanceToMove;

	public virtual IEnumerator Run(GameObject gameObject)
	{
		MovementController moveController = gameObject.GetComponent<MovementController>();
		UpdateLocation();
		Vector3 direction = (Location - moveController.transform.position).normalized;
		// Flattening after normalizing keeps the facing horizontal.
		direction.y = 0f;
		moveController.transform.rotation = Quaternion.LookRotation(direction);
		float distanceSq = (Location - moveController.transform.position).sqrMagnitude;
		float minDistSq = NTMaths.Square(MinDistanceToMove);
		float maxDistSq = NTMaths.Square(MaxDistanceToMove);
		// MaxDistanceToMove never bounds the distance; it only has to square to more than Min.
		// With Min 2 and Max 5, a squared distance of at least 4 starts the move.
		if (distanceSq >= minDistSq && minDistSq < maxDistSq)
		{
			gameObject.PlayAnimation(MoveAnim.Anim, 0, MoveAnim.BlendTime);
			while (distanceSq >= minDistSq && minDistSq < maxDistSq)
			{
				// Only the distance is re-measured here; Location and the facing stay as set
				// before the loop.
				distanceSq = (Location - moveController.transform.position).sqrMagnitude;
				yield return new WaitForFixedUpdate();
			}
		}
		StopMove(gameObject);
	}

	protected virtual void UpdateLocation()
	{
	}

	protected void StopMove(GameObject gameObject)
	{
		gameObject.PlayAnimation(IdleAnim.Anim, 0, IdleAnim.BlendTime);
	}

	public void Finish(GameObject gameObject, bool interrupted)
	{
		StopMove(gameObject);
	}
}
