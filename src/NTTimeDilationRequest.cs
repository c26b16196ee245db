using System;

/// <summary>
/// One request for slow motion held by NTChronomaticComponent, ending at EndTime (real time).
/// </summary>
public class NTTimeDilationRequest
{
	public float Multiplier;
	public float EndTime;
	public Action Finished;
}
