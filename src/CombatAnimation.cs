using System;
using UnityEngine;

/// <summary>
/// Plays a character's combat clips over its other animation. When a clip that does not loop
/// reaches its end, StartBlendingOut is raised and the character goes back to its other animation.
/// </summary>
public class CombatAnimation : MonoBehaviour
{
	public const int CombatLayer = 1;

	public event Action<CombatAnimation> StartBlendingOut;

	private AnimationClip m_Clip;
	private float m_EndTime;

	public AnimationClip CurrentClip { get { return m_Clip; } }

	public void CrossFadeCombatAnimation(AnimationClip clip, float blendTime)
	{
		m_Clip = clip;
		m_EndTime = Time.time + (clip != null ? clip.length : 0f);
		if (clip != null && GetComponentInChildren<Animation>() != null)
		{
			gameObject.PlayAnimation(clip, CombatLayer, blendTime);
		}
	}

	public void StopCombatAnimation(AnimationClip clip)
	{
		if (clip != null && clip == m_Clip)
		{
			Animation anim = GetComponentInChildren<Animation>();
			if (anim != null)
			{
				anim.Stop(clip.name);
			}
			m_Clip = null;
		}
	}

	void Update()
	{
		if (m_Clip != null && m_Clip.wrapMode != WrapMode.Loop && Time.time >= m_EndTime)
		{
			m_Clip = null;
			if (StartBlendingOut != null)
			{
				StartBlendingOut(this);
			}
		}
	}
}
