/*
 * Holds the live state of one PickupSetDef. The constructor creates the pickup, and one lifetime
 * instance for each discard and destroy lifetime object, all bound to the owner. PickupBy forwards
 * to the pickup and then resets every lifetime with the picker. Destroy destroys the pickup and
 * tears down every lifetime. Discard and IsRetainable only forward to the pickup.
 */
using UnityEngine;

[System.Serializable]
public class PickupSet_Runtime
{
	public PickupSet_Runtime(PickupSetDef pickupSet, GameObject owner)
	{
		// Setup the Pickup Instance
		this.pickupSet = pickupSet;
		pickup= ( this.pickupSet.PickupDef ).Create();
		
		// Setup Instances
		CreateLifetimeInstances( this.pickupSet.LifetimeDiscardObj, out lifetime_Discard, owner );
		CreateLifetimeInstances( this.pickupSet.LifetimeDestroyObj, out lifetime_Destroy, owner );
	}
	
	public IPickup Pickup
	{get{return pickup;}}
	public IPickupLifetime[] DiscardLifetime
	{get{return lifetime_Discard;}}
	public IPickupLifetime[] DestroyLifetime
	{get{return lifetime_Destroy;}}
	
	
	private PickupSetDef pickupSet;
	private IPickup pickup;
	private IPickupLifetime[] lifetime_Discard;
	private IPickupLifetime[] lifetime_Destroy;
	
    public bool PickupBy(GameObject go)
    {
		// All lifetimes are reset with go whether or not the pickup succeeded; only the pickup's
		// result is returned.
		bool picked = pickup.PickupBy(go);

        foreach (IPickupLifetime i in lifetime_Destroy)
        { i.Reset(go); }
        foreach (IPickupLifetime i in lifetime_Discard)
        { i.Reset(go); }
        return picked;
    }
 
	public bool Discard()
	{ return pickup.Discard(); }
	
	public void Destroy()
	{
		pickup.Destroy();
		foreach (IPickupLifetime i in lifetime_Discard)
		{i.TearDown();}
		foreach (IPickupLifetime i in lifetime_Destroy)
		{i.TearDown();}
	}
	
	/// <summary>
	/// Initialize lifetime defs with given owner
	/// </summary>
	/// <param name='defs'>Defs.</param>
	private void CreateLifetimeInstances(PickupLifetimeObject[] defs, out IPickupLifetime[] lifetime, GameObject owner)
	{
		// The instance array matches defs in length and order, so an empty defs array gives an
		// empty array and later loops over it do nothing.
		lifetime = new IPickupLifetime[defs.Length];
		for(int i = 0; i < defs.Length; ++i)
		{
			lifetime[i] = ((object)defs[i].Lifetime as IPickupLifetimeDef).Create(owner);
		}
	}

	public bool IsRetainable()
	{ return this.pickup.IsRetainable(); }
}
