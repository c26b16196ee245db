using UnityEngine;

/// <summary>
/// Per-attack camera tracking: how far the camera follows the attack, how fast, and for how long.
/// </summary>
public class CameraTrackingEffectParameters : ScriptableObject
{
	public float Distance = 1f;
	public float Speed = 1f;
	public float HoldTime = 0.5f;
}
