using System;
using UnityEngine;
using DortaRa;

/// <summary>
///     This state process will play an animation and wait until the animation is over before continuing.
///     The state process does not loop animations, if you want the animation to loop then you can handle
///     this in NAI code.
/// </summary>
public class StateProcess_PlayMovementAnimation : StateProcess
{
	public AnimationClip m_AnimClip;
	public float m_BlendTime;
	
	private MovementController m_MovementControl;
	/// <summary>
	/// Starts as a no-op so calling it before StartProcess or after finishing is harmless.
	/// </summary>
	private Action<StateProcess> m_ProcessFinished = (a) => {};
	
	public StateProcess_PlayMovementAnimation(MovementController MovementControl,
									  AnimationClip animClip,
									  float blendTime)
	{
		m_MovementControl = MovementControl;
		m_AnimClip = animClip;
		m_BlendTime = blendTime;
	}
	
	#region StateProcess implementation
	
	public void StartProcess(StateEvent evt, Action<StateProcess> OnFinished)
	{
		m_MovementControl.StartSpecialMoveAnimation(m_AnimClip, m_BlendTime, OnAnimationEnds);
		m_ProcessFinished = OnFinished;
	}
	
	private void OnAnimationEnds()
	{
		m_MovementControl.StopSpecialMoveAnimation();
		m_ProcessFinished(this);
		// Reset after reporting so a second end notification cannot finish the state again.
		m_ProcessFinished = (a) => {};	
		}	
	
	public void UpdateProcess(float deltaTime)
	{
		
	}

	public void InterruptProcess()
	{
		// Cleared before stopping so the stop cannot raise a late finish into the next state.
		m_ProcessFinished = (a) => {};
		m_MovementControl.StopSpecialMoveAnimation();
	}
	
	#endregion
}
