using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Plays the target's tweens a delay after a click and can deactivate the target once they have
/// finished.
/// </summary>
[AddComponentMenu("Frontend/NT Button Tween")]
public class FrontendNTButtonTween : MonoBehaviour
{
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;

	/// <summary>
	/// Target that should be played. If none is specified, the game object this tween script is attached to will be animated.
	/// </summary>

	public GameObject tweenTarget;

	/// <summary>
	/// Tween group, an optional identifier primarily used for enabling/disabling activities based on their state.
	/// For example, if you have 2 activities, you can easily switch between the two of them by changing their
	/// state, and by specifying one of their tween groups instead of having to disable/enable objects.
	/// </summary>

	public int tweenGroup = 0;

	/// <summary>
	/// Whether the tweens should be reset right after being played.
	/// </summary>

	public bool resetOnPlay = false;

	/// <summary>
	/// Value to set the enable state on the target game object when the animation begins.
	/// </summary>

	public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;

	/// <summary>
	/// Value to set the active state on the target game object when the animation ends.
	/// </summary>

	public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;

	/// <summary>
	/// Should the children tweens be affected too?
	/// </summary>

	public bool includeChildren = false;
	public FrontendDelayTrigger disableWhenFinishedDelay = new FrontendDelayTrigger();

	/// <summary>
	/// Event delegates called when the animation finishes.
	/// </summary>

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// <summary>
	/// Who to inform when the event finishes.
	/// </summary>

	public GameObject eventReceiver;

	/// <summary>
	/// Name of the function to call on the target when the animation finishes.
	/// </summary>

	public string callWhenFinished;
	
	UITweener[] mTweens;

	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	// Use this for initialization
	void Start()
	{
		if(tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
	}

	void OnClick() 
	{
		delay.Set();
	}

	/// <summary>
	/// A click still waiting for its delay fires now, so hiding the button before the delay ends
	/// does not drop it.
	/// </summary>
	void OnDisable() 
	{
		if(delay.IsSet())
		{
			Trigger();
		}
	}

	/// <summary>
	/// The delay is reset before playing. enabled stays true when OnDisable comes from the
	/// GameObject being deactivated, but is false when this component itself was disabled.
	/// </summary>
	void Trigger()
	{
		delay.Reset();
		if(enabled) Play(true);
	}

	// Update is called once per frame
	void Update () 
	{
		if(delay.IsTriggered())
		{
			Trigger();
		}
		
		// mTweens is set only by Play, so nothing is checked before the first play or after a
		// deactivation.
		if (disableWhenFinished != AnimationOrTween.DisableCondition.DoNotDisable && mTweens != null)
		{
			bool allFinished = true;
			bool properDirection = true;
		
			for (int i = 0, f = mTweens.Length; i < f; ++i)
			{
				UITweener tw = mTweens[i];
		
				// A tween is finished once it has disabled itself. The scan stops at the first one
				// still running.
				if (tw.enabled)
				{
					allFinished = false;
					break;
				}
		
				// The target is deactivated only if every finished tween ended in the direction
				// named by disableWhenFinished.
				if (tw.direction != (AnimationOrTween.Direction)disableWhenFinished)
				{
					properDirection = false;
				}
			}
		
			if (allFinished)
			{
				// Deactivation also waits for this delay. The tweens are forgotten even when the
				// direction check fails.
				disableWhenFinishedDelay.Set();
				if(disableWhenFinishedDelay.IsTriggered())
				{
					disableWhenFinishedDelay.Reset();
					
					if (properDirection) NGUITools.SetActive(tweenTarget, false);
					mTweens = null;
				}
			}
		}
	}

	public void Play (bool forward)
	{
		// tweenTarget can still be null here if Play runs before Start.
		GameObject go = (tweenTarget == null) ? this.gameObject : tweenTarget;
	
		if (!NGUITools.GetActive(go))
		{
			// An inactive target is played only under EnableThenPlay. Otherwise nothing happens.
			if (ifDisabledOnPlay != AnimationOrTween.EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}

		mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
	
		if (mTweens.Length == 0) 
		{
			// Nothing to play
			if (disableWhenFinished != AnimationOrTween.DisableCondition.DoNotDisable) NGUITools.SetActive(tweenTarget, false);
		}
		else 
		{
			bool activated = false;
			// Reverse inverts whichever direction was requested.
			if (playDirection == AnimationOrTween.Direction.Reverse) forward = !forward;
	
			for (int i = 0, imax = mTweens.Length; i < imax; ++i)
			{
				UITweener tw = mTweens[i];
				// Only tweens in this component's tweenGroup are played.
				if (tw.tweenGroup == tweenGroup) 
				{
					// If the tweening activity has not been activated yet and we're about to play it, let's enable the game object
					if (!activated && !NGUITools.GetActive(go)) 
					{
						activated = true;
						NGUITools.SetActive(go, true);
					}
					if (playDirection == AnimationOrTween.Direction.Toggle) 
					{
						tw.Toggle();
					}
					else 
					{
						tw.Play(forward);
					}
					if (resetOnPlay) 
					{
						tw.Reset();
					}
				}
			}
		}
	}

}
