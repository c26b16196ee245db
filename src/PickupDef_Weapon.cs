using UnityEngine;

/// <summary>
/// A weapon that can be picked up: its prefab and socket, the player states and effects it
/// overrides while held, and how it lies when dropped.
/// </summary>
public class PickupDef_Weapon : ScriptableObject, IPickupDef
{
	public GameObject weaponPrefab;
	public SocketType attachSocket;
	public PlayerState[] playerStatesToOverride;
	public AudioCue pickupAudio;
	public EffectsTable effectsToOverride;
	public CombatEffectData particleEffect_Discarded;
	public Vector3 DroppedRelativePosition;
	public Vector3 DroppedRotation;

	public IPickup Create()
	{
		return new Pickup_Weapon(this);
	}
}
