/*
 * Watches the one UITweener on this object whose tweenGroup matches, and turns changes in its
 * enabled state into events. Each frame Update compares enabled with the previous frame: off to on
 * fires the start list and sound, and on to off fires the end list and sound. With fireOnPingPong,
 * a flip in the direction of amountPerDelta while enabled counts as a new start. Each Triggerable
 * target is sent "OnClick", either at once or after its delay. Delayed ones use a pool of five
 * slots, each served by a fixed InvokeTrigger_N method.
 */
using System;
using UnityEngine;

[AddComponentMenu("Frontend/Tween Listener")]
public class FrontendTweenerListener : MonoBehaviour 
{
	/// <summary>
	/// The object to receive "OnClick", and the seconds to wait first; delays of 1/30 s or less
	/// fire in the same frame.
	/// </summary>
	[Serializable]
	public class Triggerable
	{
		public GameObject button;
		public float buttonDelay;
	}
	
	public enum Direction{Both, Forward, Reverse}
	
	/// <summary>
	/// About 0.033 s, one frame at 30 fps. Sound and trigger delays not above this skip Invoke
	/// entirely.
	/// </summary>
	private	const float	delayMinimum = 1f / 30f;
	/// <summary>
	/// The slot count for delayed triggers; it must match the InvokeTrigger_0 to InvokeTrigger_4
	/// methods, since Invoke is called by those names.
	/// </summary>
	private	const int	maxDelays	=	5;
	
	/// <summary>
	/// Start and end events fire only while the tween's current direction matches this setting.
	/// </summary>
	public Direction	firingDirection;
	public bool		fireOnPingPong;
	
	private	UITweener	tweener;
	/// <summary>
	/// The enabled state seen on the previous Update, used to detect start and end edges.
	/// </summary>
	private	bool		tweenerWasEnabled;
	
	public bool playStartSoundOnSkip = true;
	public AudioClip tweenStartSound;
	public float tweenStartSoundDelay;
	
	public bool playFinishSoundOnSkip = true;
	public AudioClip tweenFinishSound;
	public float tweenFinishSoundDelay;
	
	/// <summary>
	/// Chooses which of this object's tweeners to watch, compared against each tweener's own
	/// tweenGroup.
	/// </summary>
	public int tweenGroup;
	
	/// <summary>
	/// One pending delayed trigger. Set marks it busy and stores which list and index to fire, and
	/// Get returns them and frees it.
	/// </summary>
	private	class	Delays
	{
		private	bool	isWaiting;
		
		private	int		mTriggerIndex;
		private bool	mStartTriggers;
		
		public	bool	IsFree()
		{
			return !isWaiting;
		}
		
		public	void	Set(int triggerIndex, bool startTriggers)
		{
			isWaiting = true;
			
			mTriggerIndex = triggerIndex;
			mStartTriggers = startTriggers;
		}
		
		public	void	Get(out int triggerIndex, out bool startTriggers)
		{
			triggerIndex = mTriggerIndex;
			startTriggers = mStartTriggers;
			
			isWaiting = false;
		}
	}
	
	
	/// <summary>
	/// Direction at the last start event, compared each frame to detect a ping-pong turn.
	/// </summary>
	private	bool lastForwards;
	public	Triggerable[] triggeredOnTweenStart;
	public	Triggerable[] triggeredOnTweenEnd;
	
	/// <summary>
	/// Slots are created in Start, so SpecialInvoke relies on Start having run.
	/// </summary>
	Delays[] delayedTriggers = new Delays[maxDelays];
	
	void	Start()
	{
		UITweener[] tweeners = GetComponents<UITweener>();
		
		int count = 0;
		
		// If several tweeners match, the last one found is kept.
		for (int i = 0; i < tweeners.Length; i++)
		{
			if (tweeners[i].tweenGroup == tweenGroup)
			{
				tweener = tweeners[i];
				count += 1;
			}
		}
		
		// Errors are only logged; setup continues.
		if (count > 1)
		{
			NTExtensions.LogErrorTime("Expect a GameObject (" + gameObject.name + ") that has a FrontendTweenerListener only has one tweener of the required tween group on it (tell Alex if you need it but it is more complicated)");
		}
		else if (count == 0)
		{
			if (tweeners.Length > 0)
				NTExtensions.LogErrorTime("GameObject (" + gameObject.name + ") has no Tweener with the correct tween group for the Tweener Listener.");
			else
				NTExtensions.LogErrorTime("Expect a GameObject (" + gameObject.name + ") that has a FrontendTweenerListener would also have a Tweener on it.");
		}
		
		for (int i = 0; i < maxDelays; ++i)
		{
			delayedTriggers[i] = new Delays();
		}
		
		// Logs once per list, at the first missing button; FireStartTrigger and FireEndTrigger
		// skip null buttons anyway.
		foreach (Triggerable myTrig in triggeredOnTweenStart)
		{
			if (myTrig.button == null)
			{
				NTExtensions.LogErrorTime("GameObject: " + gameObject.name + " has Triggered On Tween Start values unset");
				break;
			}
		}
		
		foreach (Triggerable myTrig in triggeredOnTweenEnd)
		{
			if (myTrig.button == null)
			{
				NTExtensions.LogErrorTime("GameObject: " + gameObject.name + " has Triggered On Tween End values unset");
				break;
			}
		}
	}
	
	void Update()
	{
		if (tweener.enabled)
		{
			// First enabled frame after being off: fire start events and record the direction.
			if (!tweenerWasEnabled)
			{
				FireOnTweenStart();
				tweenerWasEnabled = true;
				lastForwards = tweener.amountPerDelta > 0.0f;
			}
			else if (fireOnPingPong)
			{
				bool forwards = tweener.amountPerDelta > 0.0f;
				
				// For example, amountPerDelta going from +0.5 to -0.5 while still enabled fires
				// start events again for the new direction.
				if (forwards != lastForwards)
				{
					lastForwards = forwards;
					FireOnTweenStart();
				}
			}
		}
		else if (tweenerWasEnabled)
		{
			FireOnTweenEnd();
			tweenerWasEnabled = false;
		}
	}
	
	bool IsListeningDirection()
	{
		// An amountPerDelta of exactly 0 counts as reverse. With Reverse set and -0.5 the events
		// fire; with Forward set they don't.
		bool isForward = tweener.amountPerDelta > 0.0f;
		bool matchesForward = isForward && firingDirection == Direction.Forward;
		bool matchesReverse = !isForward && firingDirection == Direction.Reverse;
		bool matchesAll = firingDirection == Direction.Both;
		return matchesAll || matchesForward || matchesReverse;
	}
	
	void FireOnTweenStart()
	{
		if (IsListeningDirection())
		{
			if (tweenStartSound)
			{
				// The sound is skipped only when the tween was skipped and playStartSoundOnSkip is
				// false.
				if (playStartSoundOnSkip || !tweener.wasSkipped)
				{
					if (tweenStartSoundDelay > delayMinimum)
						Invoke("PlayStartTweenSound", tweenStartSoundDelay);
					else
						PlayStartTweenSound();
				}
			}
			
			// Each delayed trigger takes its own pool slot; the others fire immediately, in list
			// order.
			for (int i = 0, imax = triggeredOnTweenStart.Length; i < imax; ++i)
			{
				Triggerable trigger = triggeredOnTweenStart[i];
				if (trigger.buttonDelay > delayMinimum)
				{
					SpecialInvoke(i, true, trigger.buttonDelay);
				}
				else
				{
					FireStartTrigger(i);
				}
			}
		}
	}
		
	void FireOnTweenEnd()
	{
		if (IsListeningDirection())
		{
			if (tweenFinishSound)
			{
				// The finish sound is skipped only if the tween was skipped and
				// playFinishSoundOnSkip is false.
				if (playFinishSoundOnSkip || !tweener.wasSkipped)
				{
					if (tweenFinishSoundDelay > delayMinimum)
						Invoke("PlayFinishTweenSound", tweenFinishSoundDelay);
					else
						PlayFinishTweenSound();
				}
			}
			
			for (int i = 0, imax = triggeredOnTweenEnd.Length; i < imax; ++i)
			{
				Triggerable trigger = triggeredOnTweenEnd[i];
				if (trigger.buttonDelay > delayMinimum)
				{
					SpecialInvoke(i, false, trigger.buttonDelay);
				}
				else
				{
					FireEndTrigger(i);
				}
			}
		}
	}
	
	void PlayStartTweenSound()
	{
		NGUITools.PlaySound(tweenStartSound);
	}
		
	void PlayFinishTweenSound()
	{
		NGUITools.PlaySound(tweenFinishSound);
	}
		
	/// <summary>
	/// Fires a start trigger by index; called directly or from InvokeTrigger after a delay.
	/// </summary>
	void FireStartTrigger(int triggerIndex)
	{
		if (triggeredOnTweenStart[triggerIndex].button != null)
		{
			// SendMessage calls OnClick on every component of the target that defines it, as if it
			// had been clicked.
			triggeredOnTweenStart[triggerIndex].button.SendMessage("OnClick");
		}
	}
	
	void FireEndTrigger(int triggerIndex)
	{
		if (triggeredOnTweenEnd[triggerIndex].button != null)
		{
			triggeredOnTweenEnd[triggerIndex].button.SendMessage("OnClick");
		}
	}
	
	/// <summary>
	/// Takes the first free slot and schedules its matching InvokeTrigger_N. For example, with
	/// slots 0–2 busy, slot 3 is used. If all five are busy, the error is logged and this trigger
	/// never fires.
	/// </summary>
	void SpecialInvoke(int triggerIndex, bool useStartTrigger, float timeDelay)
	{
		for (int i = 0; i < maxDelays; ++i)
		{
			if (delayedTriggers[i].IsFree())
			{
				delayedTriggers[i].Set(triggerIndex, useStartTrigger);
				Invoke("InvokeTrigger_" + i, timeDelay);
				return;
			}
		}
		NTExtensions.LogErrorTime("We're waiting for too many things to finish. Either Alex needs to add more or Sam needs to be less creative ^_^");
	}
	
	/// <summary>
	/// Invoke can't pass arguments, so each slot needs its own method that supplies the slot
	/// number.
	/// </summary>
	void	InvokeTrigger_0()	{	InvokeTrigger(0);	}
	void	InvokeTrigger_1()	{	InvokeTrigger(1);	}
	void	InvokeTrigger_2()	{	InvokeTrigger(2);	}
	void	InvokeTrigger_3()	{	InvokeTrigger(3);	}
	void	InvokeTrigger_4()	{	InvokeTrigger(4);	}
	
	void	InvokeTrigger(int index)
	{
		int triggerIndex;
		bool useStartTrigger;
		
		// Get frees the slot before the trigger fires, so the OnClick it causes can schedule into
		// the same slot.
		delayedTriggers[index].Get(out triggerIndex, out useStartTrigger);
		if (useStartTrigger)
		{
			FireStartTrigger(triggerIndex);
		}
		else
		{
			FireEndTrigger(triggerIndex);
		}
	}
}
