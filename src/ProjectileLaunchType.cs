using UnityEngine;

/// <summary>
/// Names a kind of throw; its identity is the key into ProjectileLauncherParameters.
/// </summary>
public class ProjectileLaunchType : ScriptableObject
{
}
