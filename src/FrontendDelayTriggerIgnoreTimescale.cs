using System;
using UnityEngine;

/// <summary>
/// A FrontendDelayTrigger counted in real time, so it still runs while the game is paused or
/// slowed (Time.timeScale of 0 or less than 1).
/// </summary>
[Serializable]
public class FrontendDelayTriggerIgnoreTimescale : FrontendDelayTrigger
{
	protected override float Now
	{
		get { return Time.realtimeSinceStartup; }
	}
}
