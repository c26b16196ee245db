/*
 * Implements a bonus drop as an IPickup. Discard spawns the drop: it picks a bonus, instantiates a
 * cash or item prefab, attaches a particle effect and places the drop near the user. When the
 * definition forces an item, the bonus is a fixed Custom entry with no award; otherwise it comes
 * from ScoreManager based on the user's name. PickupBy hands the bonus and its instance to
 * ScoreManager when a PlayerController picks it up. Discard reads user, which only PickupBy sets,
 * so PickupBy must run before it.
 */
using UnityEngine;

public class Pickup_Bonus : IPickup
{
	private PickupDef_Bonus def;
	private GameObject user;
	private GameObject bonusInstance;
	public GameObject pfx_Discarded;
	private PickupBonus toAwardBonus;

	public Pickup_Bonus( PickupDef_Bonus def )
	{
		this.def = def;
		if ( def.forceItemPickup )
		{
			this.toAwardBonus = new PickupBonus ( PickupBonus.BonusType.Custom, null );
		}
	}
	
	public bool PickupBy( GameObject go )
	{
		user = go;
		if ( pfx_Discarded != null )
		{
			Object.Destroy( pfx_Discarded );
		}
		
		var playerController = user.GetComponent<PlayerController>();
		if ( playerController != null )
		{
			var combatEffects = user.GetOrCreateComponent<CombatEffects>();
			combatEffects.PlayAudioCue( def.pickupAudio );
			// Returns false once a player has taken the bonus; any other object gets no award and
			// true.
			SingletonBehaviour<ScoreManager>.Instance.GivePickupBonus( this.toAwardBonus, this.bonusInstance );
			return false;
		}
			
		return true;
	}

	public bool Discard()
	{
		if ( this.bonusInstance == null )
		{
			// Drops the last 7 characters of the user's name, so a 12-character name keeps its
			// first 5. The name must have at least 7 characters for Remove to succeed.
			var cachedPlayerName = user.name.Remove( ( user.name.Length - 7 ), 7 );
			if ( toAwardBonus == null )
			{
				// Asked only when the constructor did not preset a forced item bonus.
				toAwardBonus = SingletonBehaviour<ScoreManager>.Instance.DetermineDropType( cachedPlayerName );
			}

			if ( toAwardBonus != null )
			{
				// Stays false unless the matching particle effect is found. A bonus type other
				// than Cash or Custom, or a missing effect, therefore falls through to Destroy,
				// which also removes any prefab already created.
				var successfulSetup = false;
				if ( toAwardBonus.awardType == PickupBonus.BonusType.Cash )
				{
					this.bonusInstance = Object.Instantiate ( def.bonusCashPrefab ) as GameObject;
			
					//Code for playing cash Effect
					if ( def.particleEffect_Cash != null )
					{
						var playActualEffectCash = def.particleEffect_Cash.GetEffectPrefab();
						if ( playActualEffectCash != null )
						{
							pfx_Discarded = bonusInstance.GetOrCreateComponent<CombatEffects>().PlayAndAttachEffect( playActualEffectCash, def.particleEffect_Cash.Socket );
							successfulSetup = true;
						}
					}
				}
				else if ( toAwardBonus.awardType == PickupBonus.BonusType.Custom )
				{
					this.bonusInstance = Object.Instantiate ( def.bonusItemPrefab ) as GameObject;
			
					//Code for playing item Effect
					if ( def.particleEffect_Item != null )
					{
						var playActualEffectItem = def.particleEffect_Item.GetEffectPrefab();
						if ( playActualEffectItem != null )
						{
							pfx_Discarded = bonusInstance.GetOrCreateComponent<CombatEffects>().PlayAndAttachEffect( playActualEffectItem, def.particleEffect_Item.Socket );
							successfulSetup = true;
						}
					}
				}
				
				if ( successfulSetup )
				{
					bonusInstance.transform.position = user.transform.position + def.DroppedRelativePosition;
					bonusInstance.transform.rotation = Quaternion.Euler( def.DroppedRotation );
					// After a successful setup, bonusInstance is set, so a later Discard skips
					// straight to Destroy.
					user = null;
					return true; //Keep the pickup alive.
				}
			}
		}
		
		// Reached when the drop already exists, no bonus was chosen, or setup failed.
		Destroy();
		return false;
	}
	
	public void Destroy()
	{
		if ( bonusInstance != null )
		{				
			bonusInstance.transform.parent = null;				
			Object.Destroy( bonusInstance );
		}
		
		if ( pfx_Discarded != null )
		{
			Object.Destroy( pfx_Discarded );
		}	
		user = null;
	}

	public Bounds GetBounds()
	{
		if ( bonusInstance != null && bonusInstance.collider != null )
		{
			return bonusInstance.collider.bounds;
		}
		else
		{
			// Zero-size bounds at the origin when there is no instance or no collider.
			return new Bounds( Vector3.zero, Vector3.zero );
		}
	}
	
	public bool IsRetainable()
	{
		return false; //Bonus drops should be disposed or awarded when you leave the area
	}
}
