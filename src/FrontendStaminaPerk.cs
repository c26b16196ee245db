/*
 * Presents one consumable from a fixed consumable group as a shop item. ApplyItemIndex picks the
 * group at index 5 of allConsumableGroups and the consumable at the given index, and every other
 * member reads that pair. Price applies the player's perk discount to the coin or gold price. Buy
 * hands the consumable to the player and, when it is accepted, posts a purchase event and an
 * analytics record. IsPurchasable allows only stamina-effect groups, and only while stamina is not
 * full.
 */
using System;
using UnityEngine;

public class FrontendStaminaPerk : FrontendItem
{
	/// <summary>
	/// Fixed slot in allConsumableGroups; ApplyItemIndex always reads this group whatever index it
	/// is given.
	/// </summary>
	private const int staminaPerksIndex = 5;
	private CustomisationMapData mData;
	private CustomisationPlayer player;
	public CustomisationMgr.ConsumableGroup perkGroup
	{
		get;
		private set;
	}
	
    public CustomisationMgr.ConsumableType perkType
	{
		get;
		private set;
	}


	void Awake()
	{
		mData = CustomisationMapData.GetPersistentInstance();
		player = CustomisationPlayer.GetPersistentInstance();
	}
	
	public override bool Buy ()
	{
	
		// Check if you have it before you buy
		if(player.AcceptBoughtConsumable(perkGroup.effect, perkType ))
		{
			// Buy's result is the result of AcceptBoughtConsumable; the event and analytics run
			// only when the consumable was accepted.
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Supplies));
		
			var currencyUsedBinary = (TypeOfCurrency == 0) ? false : true;
			
			AnalyticsSubmitter.Instance.SubmitAnyPurchase			
			(
				AnalyticsSubmitter.PurchaseStatType.Supply_Any, 
				perkType.swrveID,
				1,
				currencyUsedBinary,
				(int)Price,
				AnalyticsAttributes.PurchaseOriginType.OriginType.Shop,
				false
			);
		
			return true;
		}
		
		return false;
	
	}	
	
	public override bool IsPurchasable
	{
		get
		{
				// A group whose effect is not stamina is never purchasable through this class.
				if(perkGroup.effect == CustomisationMgr.ConsumedEffect.Stamina)
				{
					// Return false, stamina is already full
					if(StaminaBridge.Instance.AtFullStamina)
					{
						return false;
					}
					
					// Return true. The stamina isnt full
					return true;
				}
			
			return false;
			
		}
	}	

	public override string Sprite
	{
		get
		{
			return perkType.hudIconName;
		}
	}

	public override string Name
	{
		get
		{
			return ( perkGroup.buttonIconName + "Name" );
		}
	}

	public override string Description
	{
		get
		{
			return ( perkType.localisationKey + "Description" );			
		}
	}
    
    public override float Price
    {
        get
        {
			FrontendPerkDiscountContainer frontendPerkDiscounts = player.GetPerkDiscountContainer();
			// A coinPrice of -1 marks the perk as priced in gold instead.
			bool usingCoin  = (perkType.coinPrice != -1 );
			
			
			float discountAmount = frontendPerkDiscounts.GetDiscountModifier(perkType);
			
			int price = 0;
			int finalPrice = 0;
			int discountModifierInt = 0;
			
			// Return 0 because user player owns the upgrade.
			// The 'HasFoundUpgrade' only becomes true if its a upgrade pickup thats found on map 
			// 	otherwise it is for stuff like refil stamina
			if( player.HasFoundUpgrade(perkType) )
			{
				return 0;
			}
			
			if( usingCoin )
			{
				price = perkType.coinPrice;
			}
			else
			{
				price = perkType.goldPrice;
			}

			
			// The discount amount is rounded up before subtraction, and the result is floored at
			// 1. For example, price 50 with discount 0.25 gives CeilToInt(12.5) = 13 and a final
			// price of 37, while a discount of 1 gives 0, which is raised to 1.
			discountModifierInt = Mathf.CeilToInt( ( price * discountAmount) );
			finalPrice = (price - discountModifierInt );
			return Mathf.Max(1, finalPrice );
        }
    }

	public override float OriginalPrice
	{
		get
		{
			// Uses the same coin or gold choice and found-upgrade zero as Price, but with no
			// discount and no minimum of 1.
			bool usingCoin  = (perkType.coinPrice != -1 );
			
		
			int price = 0;
			
			if( player.HasFoundUpgrade(perkType) )
			{
				return 0;
			}
			
			if( usingCoin )
			{
				price = perkType.coinPrice;
			}
			else
			{
				price = perkType.goldPrice;
			}
			return (float)(price);
		}
	}

	public override float StarPrice
	{
		get
		{
			return perkType.starPrice;
		}
	}

	public override bool StarLocked
	{
	    get
		{
			// Locked while the player's total stars are below starPrice; with 12 stars and
			// starPrice 15 it returns true.
			return SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount() < perkType.starPrice;
		}
	}
	
	public override bool HasDiscount
	{
		get
		{
			FrontendPerkDiscountContainer frontendPerkDiscounts = player.GetPerkDiscountContainer();
			return frontendPerkDiscounts.HasDiscount(perkType);
		}
	}
	
	public override float Discount
	{
		get
		{
			FrontendPerkDiscountContainer frontendPerkDiscounts = player.GetPerkDiscountContainer();
			return frontendPerkDiscounts.GetDiscountModifier(perkType);
		}
	}

    public override int TypeOfCurrency
    {
        get
        {
            if( perkType.goldPrice >= 0)
			{
				return CURRENCY_COINS;
			}
			return CURRENCY_GOLD;
        }
    }
	
	protected override void ApplyItemIndex( int index )
	{
		// perkGroup must be set before perkType, because perkType is read from that group's
		// consumables list.
		perkGroup = CustomisationMgr.GetFromCustomisationCentral().allConsumableGroups[staminaPerksIndex];
		perkType = perkGroup.consumables[index];
	}
}
