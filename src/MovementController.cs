using System;
using UnityEngine;

/// <summary>
/// Walks an enemy along x: closes in on a target (the local player when none is given) until
/// within range, backs off to the safe zone, or heads for its formation place. Disabling the
/// component holds the enemy still.
/// </summary>
public class MovementController : MonoBehaviour
{
	public float RunSpeed = 3f;
	public float RunSpeedMultiplier = 1f;

	private enum Mode { Idle, MoveClose, BackOff }
	private Mode m_Mode = Mode.Idle;
	private GameObject m_Target;
	private float m_Range;
	private float m_SafeMin = 0.5f;
	private float m_SafeMax = 4f;
	private Action m_BackOffDone;
	private Action m_SpecialMoveDone;
	private float m_SpecialMoveEnd;
	private float? m_FormationX;

	public bool IsBackingOff { get { return m_Mode == Mode.BackOff; } }

	public void SetSafeZone(float min, float max)
	{
		m_SafeMin = min;
		m_SafeMax = max;
	}

	public void SetFormationPosition(float x)
	{
		m_FormationX = x;
	}

	public void StartMoveCloseForAttack(GameObject target, float range)
	{
		m_Mode = Mode.MoveClose;
		m_Target = target;
		m_Range = range;
	}

	public void StopMoveCloseForAttack()
	{
		if (m_Mode == Mode.MoveClose)
		{
			m_Mode = Mode.Idle;
		}
	}

	/// <summary>
	/// Moves away from the player until at least the safe zone's far edge, then calls done.
	/// </summary>
	public void StartBackOff(Action done)
	{
		m_Mode = Mode.BackOff;
		m_BackOffDone = done;
	}

	public void StartSpecialMoveAnimation(AnimationClip clip, float blendTime, Action ended)
	{
		m_SpecialMoveDone = ended;
		m_SpecialMoveEnd = Time.time + (clip != null ? clip.length : 0f);
		if (clip != null && GetComponentInChildren<Animation>() != null)
		{
			gameObject.PlayAnimation(clip, 0, blendTime);
		}
	}

	public void StopSpecialMoveAnimation()
	{
		m_SpecialMoveDone = null;
	}

	void Update()
	{
		if (m_SpecialMoveDone != null && Time.time >= m_SpecialMoveEnd)
		{
			Action ended = m_SpecialMoveDone;
			m_SpecialMoveDone = null;
			ended();
		}
		GameObject target = m_Target != null ? m_Target : (PlayerController.LocalPlayer != null ? PlayerController.LocalPlayer.gameObject : null);
		if (target == null)
		{
			return;
		}
		float dx = target.transform.position.x - transform.position.x;
		float step = RunSpeed * RunSpeedMultiplier * Time.deltaTime;
		if (m_Mode == Mode.MoveClose)
		{
			if (Mathf.Abs(dx) >= m_Range * 0.9f)
			{
				MoveBy(Mathf.Sign(dx) * Mathf.Min(step, Mathf.Abs(dx) - m_Range * 0.9f));
			}
		}
		else if (m_Mode == Mode.BackOff)
		{
			if (Mathf.Abs(dx) < m_SafeMax)
			{
				MoveBy(-(dx == 0f ? 1f : Mathf.Sign(dx)) * Mathf.Min(step, m_SafeMax - Mathf.Abs(dx)));
			}
			else
			{
				m_Mode = Mode.Idle;
				Action done = m_BackOffDone;
				m_BackOffDone = null;
				if (done != null)
				{
					done();
				}
			}
		}
		else if (m_FormationX.HasValue)
		{
			float fx = m_FormationX.Value - transform.position.x;
			MoveBy(Mathf.Sign(fx) * Mathf.Min(step, Mathf.Abs(fx)));
		}
	}

	private void MoveBy(float x)
	{
		transform.SetX(transform.position.x + x);
	}
}
