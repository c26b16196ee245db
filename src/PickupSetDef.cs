/*
 * An asset that pairs one pickup definition with two arrays of lifetime objects, one for discard
 * and one for destroy. Create builds a PickupSet_Runtime from these for a given owner.
 */
using UnityEngine;

[System.Serializable]
public class PickupSetDef : ScriptableObject
{
	/// <summary>
	/// pickupDef is held as a UnityEngine.Object, so the as-cast returns null when the assigned
	/// object does not implement IPickupDef.
	/// </summary>
	public IPickupDef PickupDef
	{ get{return pickupDef as IPickupDef;} }
	
	[SerializeField]
	[EditInlineNew(typeof(IPickupDef))]
	private Object	pickupDef;
	
	public PickupLifetimeObject[]			LifetimeDiscardObj
	{ get{return lifetime_Discard;} }
	[SerializeField]private PickupLifetimeObject[] lifetime_Discard;
	
	public PickupLifetimeObject[]	LifetimeDestroyObj
	{ get{return lifetime_Destroy;} }
	[SerializeField]private PickupLifetimeObject[] lifetime_Destroy;
	
	public PickupSet_Runtime Create(GameObject owner)
	{ return new PickupSet_Runtime(this, owner); }
}
