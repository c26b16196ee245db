using System;

/// <summary>A tower (district and tower 1-based), completed with its last floor.</summary>
public class OpenGraphTower : OpenGraphObject
{
	public OpenGraphTower(int district, int tower) : base("tower", "tower_" + district + "_" + tower)
	{
	}

	public void Complete(bool explicitShare, Action<bool, string> onCompleted)
	{
		PostAction("complete", explicitShare, onCompleted);
	}
}
