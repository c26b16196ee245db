/*
 * Builds a StateProcess_PlayMovementAnimation from the edited clip and blend time, driving the
 * MovementController found on the context's game object.
 */
using System;
using UnityEngine;
using DortaRa;

/// <summary>
///     Parameters for the state process that plays a special movement animation.
/// </summary>
public class StateProcess_PlayMovementAnimationParameters : ScriptableObject, StateProcessConstructionInterface
{
	public AnimationClip AnimClip;
	public float BlendTime;
	
	#region StateProcessConstructionInterface implementation
	
	public StateProcess Construct(StateContext context)
	{
		GameObjectContextInterface go_context = context as GameObjectContextInterface;
		// Both checks throw rather than return null, because the state machine starts whatever
		// process it receives without checking it for null.
		if(go_context == null)
		{
			throw new Exception("Play Movement Animation requires game object context.");
		}
		
		MovementController movementControl = go_context.GetGameObject.GetComponent<MovementController>();
		if(movementControl == null)
		{
			throw new Exception("Play Movement Animation requires movement controller.");
		}

		return new StateProcess_PlayMovementAnimation(movementControl, AnimClip, BlendTime);
	}
	
	#endregion
}
