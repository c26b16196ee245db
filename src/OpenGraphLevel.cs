using System;

/// <summary>A player level, reached on levelling up.</summary>
public class OpenGraphLevel : OpenGraphObject
{
	public OpenGraphLevel(int level) : base("level", "level_" + level)
	{
	}

	public void Reach(bool explicitShare, Action<bool, string> onCompleted)
	{
		PostAction("reach", explicitShare, onCompleted);
	}
}
