/*
 * Builds a StateProcess_PlayAnimation from the edited clip and blend time, using the combat
 * animation that the context supplies.
 */
using System;
using UnityEngine;
using DortaRa;

/// <summary>
///     Parameters for the state process that plays a combat animation.
/// </summary>
public class StateProcess_PlayAnimationParameters : ScriptableObject, StateProcessConstructionInterface
{
	public AnimationClip AnimClip;
	public float BlendTime;
	
	#region StateProcessConstructionInterface implementation
	
	public StateProcess Construct(StateContext context)
	{
		CombatAnimationProvider provider = context as CombatAnimationProvider;
		// The context itself must be a CombatAnimationProvider; any other context throws rather
		// than producing a process.
		if(provider == null)
		{
			throw new Exception("Play Animation only works with things that have a combat animation component.");
		}
		return new StateProcess_PlayAnimation(provider.CombatAnimation, AnimClip, BlendTime);
	}
	
	#endregion
}
