using UnityEngine;

/// <summary>
/// One smart-bomb weapon: how many tags the player may place, the damage each tag does when it
/// goes off, how long the player has to place them, and the crosshair shown on tagged enemies.
/// </summary>
public class SmartBombData : ScriptableObject
{
	public GameObject CrosshairTargetPrefab;
	public int MaxTags = 3;
	public float DamagePerTag = 100f;
	public float Duration = 4f;
}
