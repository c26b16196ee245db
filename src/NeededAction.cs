using System;
using UnityEngine;

/// <summary>
/// An action on a target GameObject, run after its own delay: the owner arms delay and calls
/// Trigger once delay.IsTriggered(). The delay counts real time, so it works while paused.
/// </summary>
[Serializable]
public class NeededAction
{
	public enum What
	{
		Enable,
		Disable,
		Toggle,
	}

	public What action = What.Enable;
	public GameObject target;
	public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();

	/// <summary>
	/// Applies the action to the target (nothing when there is none) and resets the delay, so it
	/// runs once per Set.
	/// </summary>
	public void Trigger()
	{
		if (delay != null)
		{
			delay.Reset();
		}
		if (target == null)
		{
			return;
		}
		switch (action)
		{
		case What.Enable:
			target.SetActive(true);
			break;
		case What.Disable:
			target.SetActive(false);
			break;
		case What.Toggle:
			target.SetActive(!target.activeSelf);
			break;
		}
	}
}
