/*
 * Implements a weapon as an IPickup that can pass between holders. PickupBy creates the weapon
 * instance once, attaches it to the holder's socket, and applies a player's state overrides and
 * effect overrides. Discard undoes those overrides and leaves the weapon in the world with a
 * discard effect attached. Destroy undoes the current holder's overrides and removes the instance
 * and effect. The same instance is reused across pickups.
 */
using UnityEngine;
public class Pickup_Weapon : IPickup
{
	private PickupDef_Weapon def;
	private GameObject user;
	private GameObject weaponInstance;
	public GameObject pfx_Discarded;

	public Pickup_Weapon( PickupDef_Weapon def )
	{
		this.def = def;
	}
	
	public bool PickupBy( GameObject go )
	{
		// Instantiated only on the first pickup, so later pickups reattach the same object.
		if ( this.weaponInstance == null )
		{
			this.weaponInstance = Object.Instantiate ( def.weaponPrefab ) as GameObject;
		}
		
		user = go;
		var characterSockets = user.GetComponent<CharacterSockets>();
		if ( characterSockets != null )
		{
			characterSockets.AttachToSocket( def.attachSocket, this.weaponInstance.transform );
		}
		
		var playerController = user.GetComponent<PlayerController>();
		if ( playerController != null )
		{
			playerController.OverrideStates( def.playerStatesToOverride );
			var combatEffects = user.GetOrCreateComponent<CombatEffects>();
			combatEffects.PlayAudioCue( def.pickupAudio );
		}

		var effectsTable = user.GetComponent<EffectsTableComponent>();
		if ( effectsTable != null )
		{
			if ( def.effectsToOverride != null )
			{
				effectsTable.RequestOverride( def.effectsToOverride );
			}
		}
		
		// Removes the effect left by a previous Discard once the weapon is held again.
		if ( pfx_Discarded != null )
		{
			Object.Destroy( pfx_Discarded );
		}

		return true;
	}

	public bool Discard()
	{		
		// Requires a holder set by PickupBy, since this reads weaponInstance and user. Unparenting
		// detaches the weapon from the socket before it is moved to the drop offset.
		weaponInstance.transform.parent = null;
		weaponInstance.transform.position = user.transform.position + def.DroppedRelativePosition;
		weaponInstance.transform.rotation = Quaternion.Euler( def.DroppedRotation );
		
		var playerController = user.GetComponent<PlayerController>();
		if ( playerController != null )
		{
			playerController.ClearOverridenStates();
		}

		var effectsTable = user.GetComponent<EffectsTableComponent>();
		if ( effectsTable != null )
		{
			if ( def.effectsToOverride != null )
			{
				effectsTable.RemoveOverride( def.effectsToOverride );
			}
		}

		if ( def.particleEffect_Discarded != null )
		{
			var playActualEffect = def.particleEffect_Discarded.GetEffectPrefab();
			if ( playActualEffect != null )
			{
				pfx_Discarded = weaponInstance.GetOrCreateComponent<CombatEffects>().PlayAndAttachEffect( playActualEffect, def.particleEffect_Discarded.Socket );
			}
		}
		// With user cleared, a later Destroy skips undoing overrides, which this method has
		// already done.
		user = null;		
		return true;
	}
	
	public void Destroy()
	{
		if ( weaponInstance != null )
		{				
			weaponInstance.transform.parent = null;
		}
		// Overrides are undone only while the weapon is held; after Discard, user is null.
		if ( user != null )
		{
			var playerController = user.GetComponent<PlayerController>();
			if ( playerController != null )
			{
				playerController.ClearOverridenStates();
			}
			
			var effectsTable = user.GetComponent<EffectsTableComponent>();
			if ( effectsTable != null )
			{
				if ( def.effectsToOverride != null )
				{
					effectsTable.RemoveOverride( def.effectsToOverride );
				}
			}			
		}
		Object.Destroy( weaponInstance );
		if ( pfx_Discarded != null )
		{
			Object.Destroy( pfx_Discarded );
		}
		user = null;
	}

	public Bounds GetBounds()
	{
		if ( weaponInstance != null && weaponInstance.collider != null )
		{
			return weaponInstance.collider.bounds;
		}
		else
		{
			return new Bounds( Vector3.zero, Vector3.zero );
		}
	}
	
	public bool IsRetainable()
	{
		return true;	//Weapons can be kept when you leave
	}
}
