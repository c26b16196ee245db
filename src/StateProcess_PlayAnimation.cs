using System;
using UnityEngine;
using DortaRa;

/// <summary>
///     This state process will play an animation and wait until the animation is over before continuing.
///     The state process does not loop animations, if you want the animation to loop then you can handle
///     this in NAI code.
/// </summary>
public class StateProcess_PlayAnimation : StateProcess
{
	public AnimationClip m_AnimClip;
	public float m_BlendTime;
	
	private CombatAnimation m_CombatAnim;
	private Action<StateProcess> m_ProcessFinished;
	
	public StateProcess_PlayAnimation(CombatAnimation combatAnim,
									  AnimationClip animClip,
									  float blendTime)
	{
		m_CombatAnim = combatAnim;
		m_AnimClip = animClip;
		m_BlendTime = blendTime;
	}
	
	#region StateProcess implementation
	
	public void StartProcess(StateEvent evt, Action<StateProcess> OnFinished)
	{
		m_CombatAnim.CrossFadeCombatAnimation(m_AnimClip, m_BlendTime);
		
		// A looping clip never reports finished, so the process holds its state until an event or
		// interrupt moves it on.
		if(m_AnimClip.wrapMode != WrapMode.Loop)
		{
			m_CombatAnim.StartBlendingOut += OnAnimationStartsBlendingOut;
			m_ProcessFinished += OnFinished;			
		}	
	}
	
	private void OnAnimationStartsBlendingOut(CombatAnimation combatAnim)
	{
		// Unsubscribes first so the handler fires only once per start, even if the animation
		// blends out again later.
		combatAnim.StartBlendingOut -= OnAnimationStartsBlendingOut;
		if(m_ProcessFinished != null)
		{
			m_ProcessFinished(this);
		}
		
		m_ProcessFinished = null;
	}
	
	public void UpdateProcess(float deltaTime)
	{
		
	}
	
	public void InterruptProcess()
	{
		// Clears the subscription and callback before stopping, so stopping the clip cannot report
		// this process as finished.
		m_CombatAnim.StartBlendingOut -= OnAnimationStartsBlendingOut;
		m_ProcessFinished = null;
		m_CombatAnim.StopCombatAnimation(m_AnimClip);
	}
	
	#endregion
}
