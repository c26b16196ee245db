using UnityEngine;

/// <summary>
/// A bonus drop: the cash or item bag it becomes when its carrier drops it, with effects.
/// </summary>
public class PickupDef_Bonus : ScriptableObject, IPickupDef
{
	public bool forceItemPickup;
	public AudioCue pickupAudio;
	public GameObject bonusCashPrefab;
	public GameObject bonusItemPrefab;
	public CombatEffectData particleEffect_Cash;
	public CombatEffectData particleEffect_Item;
	public Vector3 DroppedRelativePosition;
	public Vector3 DroppedRotation;

	public IPickup Create()
	{
		return new Pickup_Bonus(this);
	}
}
