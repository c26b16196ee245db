using System;

/// <summary>A floor of a tower (all 1-based), completed when the level is won.</summary>
public class OpenGraphFloor : OpenGraphObject
{
	public OpenGraphFloor(int district, int tower, int floor) : base("floor", "floor_" + district + "_" + tower + "_" + floor)
	{
	}

	public void Complete(bool explicitShare, Action<bool, string> onCompleted)
	{
		PostAction("complete", explicitShare, onCompleted);
	}
}
