using System;

/// <summary>
/// An upgrade that lasts until a wall-clock time (UTC).
/// </summary>
public class TimeBasedUpgrade : CustomisationPlayer.Upgrade
{
	public DateTime expireTime;
	public int originalMinutes;
}
