/*
 * Moves the transform's position linearly and its rotation spherically from the pose captured in
 * SlerpTo to the target, one SlerpUpdate call at a time; bSlerping stays true until the end is
 * reached.
 */
using UnityEngine;

/// <summary>
/// Moves and turns its camera from where it is to a target pose over totalTime seconds, then
/// calls onFinish once.
/// </summary>
public class CameraSlerper : MonoBehaviour
{
	public delegate void OnFinishDelegate();

	protected float t;
	protected float totalTime = 1f;
	protected OnFinishDelegate onFinish;
	protected bool bSlerping;

	Vector3 startPosition;
	Quaternion startRotation;
	Vector3 endPosition;
	Quaternion endRotation;

	public bool IsSlerping()
	{
		return bSlerping;
	}

	public void SlerpTo(Vector3 position, Quaternion rotation, float time, OnFinishDelegate whenDone)
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
		endPosition = position;
		endRotation = rotation;
		t = 0f;
		totalTime = time;
		onFinish = whenDone;
		bSlerping = true;
	}

	protected void SlerpUpdate()
	{
		t = Mathf.Min(t + Time.deltaTime, totalTime);
		// A zero or negative time finishes on the first update, because amount becomes 1. With
		// totalTime 2 and t 0.5, amount is 0.25.
		float amount = totalTime > 0f ? t / totalTime : 1f;
		transform.position = Vector3.Lerp(startPosition, endPosition, amount);
		transform.rotation = Quaternion.Slerp(startRotation, endRotation, amount);
		if (amount >= 1f)
		{
			bSlerping = false;
			if (onFinish != null)
			{
				// onFinish is cleared before the call, so a callback that starts another SlerpTo
				// keeps its new callback.
				OnFinishDelegate done = onFinish;
				onFinish = null;
				done();
			}
		}
	}
}
