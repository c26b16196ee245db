using UnityEngine;

/// <summary>The installed app's details, as the analytics report them.</summary>
public class ApplicationInfo
{
	public string AppVersion { get { return Application.version; } }
}
