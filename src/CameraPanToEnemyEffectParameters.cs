using UnityEngine;

/// <summary>
/// Smart-bomb camera effect: pan to an enemy and zoom in, hold, then return.
/// </summary>
public class CameraPanToEnemyEffectParameters : ScriptableObject
{
	public float PanTime = 0.3f;
	public float Zoom = 1.5f;
	public float HoldTime = 0.5f;
	public float ReturnTime = 0.3f;
}
