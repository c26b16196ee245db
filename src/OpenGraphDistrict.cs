using System;

/// <summary>A district of the city (1-based), completed with its last tower.</summary>
public class OpenGraphDistrict : OpenGraphObject
{
	public OpenGraphDistrict(int district) : base("district", "district_" + district)
	{
	}

	public void Complete(bool explicitShare, Action<bool, string> onCompleted)
	{
		PostAction("complete", explicitShare, onCompleted);
	}
}
