using System;
using UnityEngine;

/// <summary>
/// A delay armed by Set (usually on a click) that reports IsTriggered once time seconds of game
/// time (scaled by Time.timeScale) have passed, until Reset. Setting it again while it is set does
/// not restart it. A time of 0 or less is instant: IsTriggered is true as soon as it is set.
/// </summary>
[Serializable]
public class FrontendDelayTrigger
{
	public float time = 0f;

	private bool isSet = false;
	private float setAt = 0f;

	protected virtual float Now
	{
		get { return Time.time; }
	}

	public void Set()
	{
		if (!isSet)
		{
			isSet = true;
			setAt = Now;
		}
	}

	public void Reset()
	{
		isSet = false;
	}

	public bool IsSet()
	{
		return isSet;
	}

	public bool IsInstant()
	{
		return time <= 0f;
	}

	public bool IsTriggered()
	{
		return isSet && (IsInstant() || Now - setAt >= time);
	}
}
