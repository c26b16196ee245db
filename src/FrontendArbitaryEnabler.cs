/*
 * When clicked, applies a list of enable, disable or toggle actions to GameObjects, using the same
 * delay flow as the other frontend buttons. Instant delays act in OnClick, others act from Update,
 * and a pending delay runs in OnDisable.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Arbitary Enabling")]
public class FrontendArbitaryEnabler : MonoBehaviour
{
	public enum Action
	{
		Enable,
		Disable,
		Toggle
	}

	[System.Serializable]
	public class EnablableThing
	{
		public GameObject stateChanger;
		public Action action;
	}

	public EnablableThing[] stateChangers;

	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	void Start()
	{
		delay.Reset();
	}

	void Update()
	{
		if(delay.IsTriggered())
		{
			Trigger();
		}
	}	

	void OnClick()
	{
		delay.Set();

		if(delay.IsInstant())
		{
			Trigger();
		}
	}

	void OnDisable()
	{
		if(delay.IsSet())
		{
			Trigger();
		}
	}

	void Trigger()
	{
		delay.Reset();
		if(enabled)
		{
			foreach(EnablableThing thing in stateChangers)
			{
				if(thing != null && thing.stateChanger != null)
				{
					// State is read before any change so that Toggle flips it exactly once.
					// Entries are applied in array order, and null entries or targets are skipped.
					bool currentActive = NGUITools.GetActive(thing.stateChanger);
					if(thing.action == Action.Enable)
					{
						NGUITools.SetActiveSelf(thing.stateChanger, true);
					}
					else if(thing.action == Action.Disable)
					{
						NGUITools.SetActiveSelf(thing.stateChanger, false);
					}
					else if(thing.action == Action.Toggle)
					{
						NGUITools.SetActiveSelf(thing.stateChanger, !currentActive);
					}
				}
			}
		}
	}
}
