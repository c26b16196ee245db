/*
 * Grants the contents of a value pack to the player. BuyValuePack runs vests, tattoos, weapons,
 * attachments and patterns in that order, records the pack index as bought, and returns true.
 * Every grant goes through the CustomisationPlayer fetched in Awake. Weapon, attachment and
 * pattern grants ask weaponEquipper to refresh the idle weapon.
 */
using UnityEngine;

public class ValuePackBuyer : MonoBehaviour
{
    #region ---------------- VAR
	
	/// <summary>
	/// Used after weapon, attachment and pattern grants, so it must be assigned before a pack
	/// containing any of these is bought.
	/// </summary>
	public FrontendCharacterWeaponEquipper weaponEquipper;
	private CustomisationMgr customisationManager;
	private CustomisationPlayer customisationPlayer;
    
	/// <summary>
	/// Gets the value pack count.
	/// </summary>
	/// <value>The value pack count.</value>
	public int ValuePackCount
	{
		get
		{	
			// Counts only allValuePacks, not UnityAddPropsValues.
			return customisationManager.allValuePacks.Count;
		}
	}

    #endregion

    #region ---------------- 1 START

    void Awake()
	{
        
		customisationManager = CustomisationMgr.GetFromCustomisationCentral();
        
		customisationPlayer = CustomisationPlayer.GetPersistentInstance();
	}

    #endregion

    #region ---------------- Buy ValuePack

    /// <summary>
	/// Buys the value pack.
	/// </summary>
	/// <returns><c>true</c>, 购买成功, <c>false</c> 购买失败 </returns>
	/// <param name="pack">Pack.- the valuePack</param>
	/// <param name="packIndex">Pack index.- the valuePack Index</param>
	public bool BuyValuePack( ValuePack pack, int packIndex )
	{
        // No step here checks or takes currency. In FrontendPurchaseButton.DoPurchase the charge
        // happens before item.Buy leads here.
        BuyVests( pack );
		BuyTattoos( pack );
		BuyWeapons( pack );
		// Weapons have already been bought, time to buy attachments
		BuyAttachments( pack );
		// Weapons have already been bought, time to buy patterns
		BuyPatterns( pack );
		// Mark the valuePack as dealth with
	 	customisationPlayer.SetValuePackBought( packIndex, true );
        
		// Returns true even when every item was already owned and nothing new was granted. The
		// bought flag is set on packIndex, which FrontendValuePack.IsPurchasable later reads
		// through GetValuePackBought.
		return true;
	}

	/// <summary>
	/// Buys the weapons.
	/// </summary>
	/// <param name="pack">Pack.</param>
	private void BuyWeapons( ValuePack pack )
	{
		// weaponIndices and weaponUpgradeIndices are parallel lists: entry i of one pairs with
		// entry i of the other, so the upgrade list needs at least as many entries.
		for( int i = 0; i < pack.weaponIndices.Count; ++i )
		{
			int weaponIndex = pack.weaponIndices[i];
			int weaponUpgradeIndex = pack.weaponUpgradeIndices[i];
			CustomisationMgr.WeaponType weaponType = customisationManager.allWeaponTypes[ weaponIndex ];
			// A -1 means the base weapon, which is granted at level 0 with the weapon type's first
			// pattern.
			if( weaponUpgradeIndex == -1 )
			{
				
                // Weapons the player already owns are skipped, so they are neither granted again
                // nor equipped again.
                if( customisationPlayer.IsWeaponOwned( weaponType.uniqueTag ) == false )
	   			{
					customisationPlayer.AcceptWeaponLevel( weaponType.uniqueTag, 0, weaponType.patterns[0].uniqueTag, true );
					customisationPlayer.EquipWeapon( weaponType.uniqueTag, 0 );
                    weaponEquipper.ForceIdleWeaponRefresh();
	   			}
                
				
			}
			else
			{
				CustomisationMgr.WeaponUpgrade weaponUpgrade = weaponType.upgrades[ weaponUpgradeIndex ];
				// Weapon levels on the player are zero-based: an upgrade of level 2 is checked,
				// granted and equipped as level 1.
				if( customisationPlayer.IsWeaponUpgradeOwned( weaponType.uniqueTag, weaponUpgrade.level - 1 ) == false )
	   			{
					customisationPlayer.AcceptWeaponLevel( weaponType.uniqueTag, weaponUpgrade.level - 1, weaponUpgrade.patterns[0].uniqueTag, true );
					customisationPlayer.EquipWeapon( weaponType.uniqueTag, weaponUpgrade.level - 1 );
                    weaponEquipper.ForceIdleWeaponRefresh();
	   			}
			}
			// This event fires for every weapon entry, owned or not. Its extra argument is the
			// upgrade index plus one, so a base weapon reports 0 and upgrade index 1 reports 2.
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Weapon, (weaponUpgradeIndex + 1)));	
		}
	}

	/// <summary>
	///  Buys the vests.
	/// </summary>
	/// <param name="pack">Pack.</param>
	private void BuyVests( ValuePack pack )
	{
		if( pack.vestIndices.Count <= 0 )
	   {
			return;
	   }

	   foreach(int vestIndex in pack.vestIndices)
	   {
			CustomisationMgr.GearItem vest = customisationManager.allClothingItemTypes[ vestIndex ];
			// Only vests the player does not own are granted, equipped, announced and written to
			// the frontend character data; owned vests are skipped silently.
			if( customisationPlayer.IsGearOwned( vest.uniqueTag, CustomisationPlayer.GearType.Clothing ) == false )
			{//说明是：没有的话，就可以买下表1.
                customisationPlayer.AcceptBoughtGear( vest.uniqueTag, CustomisationPlayer.GearType.Clothing, vest.partTag, vest.durability, vest.shieldProtection );
                customisationPlayer.EquipGear( vest.uniqueTag, CustomisationPlayer.GearType.Clothing, vest.partTag );
                SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Clothing));	
			
                customisationPlayer.UpdateFrontendCharacterDatabase(vest.uniqueTag, CustomisationPlayer.GearType.Clothing);	
            }

	   }
	}

	/// <summary>
	/// Buys the tattoos.
	/// </summary>
	/// <param name="pack">Pack.</param>
	private void BuyTattoos( ValuePack pack )
	{
		// Uses the same ownership check as vests; a new tattoo is accepted with its slot count and
		// default perks before it is equipped.
		foreach(int tattooIndex in pack.tattooIndices )
	   {
			CustomisationMgr.GearItem tattoo = customisationManager.allTattooItemTypes[ tattooIndex ];
			if( customisationPlayer.IsGearOwned( tattoo.uniqueTag, CustomisationPlayer.GearType.Tattoos ) == false )
			{//说明是：没有的话，就可以买下表2.
				customisationPlayer.AcceptBoughtTattoo( tattoo.partTag, tattoo.uniqueTag, tattoo.maxSlots, tattoo.defaultPerks );//  这一句是创建tattoo_tattoo
				customisationPlayer.EquipGear( tattoo.uniqueTag, CustomisationPlayer.GearType.Tattoos, tattoo.partTag );//这一句是修改tattoo_equipSlotNumber
				SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Tattoo));	
			
                
                customisationPlayer.UpdateFrontendCharacterDatabase(tattoo.uniqueTag, CustomisationPlayer.GearType.Tattoos);	
                
            }
	   }
	}



	/// <summary>
	/// Buys the attachments.
	/// </summary>
	/// <param name="pack">Pack.</param>
	private void BuyAttachments( ValuePack pack )
	{
		// Returning here means a pack with no attachments never reads weaponIndices[0].
		if( pack.attachmentIndices.Count <= 0 )
	   {
			return;
	   }
	 
		// Every attachment applies to the pack's first weapon and first upgrade index, whatever
		// other weapons the pack lists.
		CustomisationMgr.WeaponType weaponType = customisationManager.allWeaponTypes[ pack.weaponIndices[0] ];
		string weaponTag = weaponType.uniqueTag;

		for( int i = 0; i < pack.attachmentIndices.Count; ++i )
		{
			int weaponLevel;
			string attachmentTag;
			float attachmentBonus;
			// Handle individual valuePacks where their are no upgrades
			if( pack.weaponUpgradeIndices[0] == -1 )
			{
				weaponLevel = 0;
				CustomisationMgr.WeaponAttachment attachmentPerk = weaponType.attachments[ pack.attachmentIndices[i] ];
				attachmentBonus = attachmentPerk.purchaseXPBonus;
				attachmentTag = attachmentPerk.uniqueTag;
			}
			else
			{
				CustomisationMgr.WeaponUpgrade weaponUpgrade = weaponType.upgrades[ pack.weaponUpgradeIndices[0] ];
				// Converts to the zero-based level used in the player's records, matching
				// BuyWeapons.
				weaponLevel = weaponUpgrade.level - 1;
				CustomisationMgr.WeaponAttachment attachmentPerk = weaponUpgrade.attachments[ pack.attachmentIndices[i] ];
				attachmentBonus = attachmentPerk.purchaseXPBonus;
				attachmentTag = attachmentPerk.uniqueTag;

			}	

			customisationPlayer.AcceptWeaponAttachment( weaponTag, weaponLevel, attachmentTag );//表格1
			customisationPlayer.EquipWeaponAttachment( weaponTag, weaponLevel, attachmentTag );//表格2
			// Attachments have no ownership check: each entry is accepted, equipped and its XP
			// bonus applied every time BuyValuePack runs.
			customisationPlayer.ApplyXPPurchaseBonus( attachmentBonus );

		   weaponEquipper.ForceIdleWeaponRefresh();
        }
	}
	
	/// <summary>
	/// Buys the patterns.
	/// </summary>
	/// <param name="pack">Pack.</param>
	private void BuyPatterns( ValuePack pack )
	{
		// Like attachments, nothing is read when the pack has no patterns.
		if( pack.patternIndices.Count <= 0 )
		{
			return;
		}

		// Follows the same first-weapon and first-upgrade rule as attachments; the patterns come
		// from the upgrade's list or the base weapon's list.
		CustomisationMgr.WeaponType weaponType = customisationManager.allWeaponTypes[ pack.weaponIndices[0] ];
		string weaponTag = weaponType.uniqueTag;

		for( int i = 0; i < pack.patternIndices.Count; ++i )
		{
			int weaponLevel;
			string attachmentTag;
			float attachmentBonus;
			// Handle individual valuePacks where their are no upgrades
			if( pack.weaponUpgradeIndices[0] == -1 )
			{
				weaponLevel = 0;
				CustomisationMgr.WeaponPattern attachmentPerk = weaponType.patterns[ pack.patternIndices[i] ];
				attachmentBonus = attachmentPerk.purchaseXPBonus;
				attachmentTag = attachmentPerk.uniqueTag;
			}
			else
			{
				CustomisationMgr.WeaponUpgrade weaponUpgrade = weaponType.upgrades[ pack.weaponUpgradeIndices[0] ];
				weaponLevel = weaponUpgrade.level - 1;
				CustomisationMgr.WeaponPattern attachmentPerk = weaponUpgrade.patterns[ pack.patternIndices[i] ];
				attachmentBonus = attachmentPerk.purchaseXPBonus;
				attachmentTag = attachmentPerk.uniqueTag;
			}	

			customisationPlayer.AcceptWeaponPattern( weaponTag, weaponLevel, attachmentTag );
			customisationPlayer.EquipWeaponPattern( weaponTag, weaponLevel, attachmentTag );
			// Applies the XP bonus once for each pattern in the pack.
			customisationPlayer.ApplyXPPurchaseBonus( attachmentBonus );
	
			weaponEquipper.ForceIdleWeaponRefresh();
	  }
	}
    #endregion
}
