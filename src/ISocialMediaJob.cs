using System;

/// <summary>
/// One step run by a SocialMediaJobQueue: updated each tick until IsDone; a critical job that fails drops the
/// jobs queued behind it.
/// </summary>
public interface ISocialMediaJob : IDisposable
{
	bool IsDone { get; }
	bool WasSuccessful { get; }
	bool IsCritical { get; }
	void Update();
}
