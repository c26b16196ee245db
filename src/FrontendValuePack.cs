/*
 * Presents a value pack, a bundle of vests, tattoos, weapons, upgrades, attachments and patterns,
 * as a shop item. ApplyItemIndex stores the index and takes the pack from allValuePacks or
 * UnityAddPropsValues, depending on ifunityAdd. The Next*Index properties walk the pack's index
 * lists with private cursors that ResetIndices rewinds. The price strings and Price apply the
 * discount to PriceFloat. Buy hands the granting to the ValuePackBuyer on the parent transform,
 * then posts a purchase event and analytics.
 */
using System;
using UnityEngine;

public class FrontendValuePack : FrontendItem
{
	private ValuePack valuePack;
	private int index;//这是void ApplyItemIndex( int index )方法里的index，直接作为了参数
    /// <summary>
    /// Chooses which list ApplyItemIndex reads, so it must be set before the index is applied to
    /// have any effect.
    /// </summary>
    public bool ifunityAdd = false;

    #region Returns and sets the index of the current item within the 'valuepack' for each of the item types. Loop with this to return all values within each array
    private int currentVestIndex = 0;
	private int currentTattooIndex = 0;
	private int currentWeaponIndex = 0;
	private int currentWeaponUpgradeIndex = 0;
	private int currentWeaponAttachmentIndex = 0;
	private int currentWeaponPatternIndex = 0;
    #endregion

    public override string GetSwriveID()
    {
        return valuePack.SwrveID;
    }

	public int ItemCount
	{
		get { return valuePack.ItemCount; }
	}
	
	public int AttachmentsCount
	{
		get { return valuePack.attachmentIndices.Count; }
	}
	
	public int PatternCount
	{
		get { return valuePack.patternIndices.Count; }
	}
	
	public int NextVestIndex
	{
		// Each read returns the next entry and advances the cursor, so two reads move it twice.
		// After the last entry it returns -1 until ResetIndices. With vestIndices {4, 7},
		// successive reads give 4, 7, -1, -1.
		get { return (currentVestIndex) < valuePack.vestIndices.Count ? valuePack.vestIndices[currentVestIndex++] : -1; }
	}

	public int NextTattooIndex
	{
		get { return (currentTattooIndex) < valuePack.tattooIndices.Count ? valuePack.tattooIndices[currentTattooIndex++] : -1; }
	}

	public int NextWeaponIndex
	{
		get { return (currentWeaponIndex) < valuePack.weaponIndices.Count ? valuePack.weaponIndices[currentWeaponIndex++] : -1; }
	}

	public int NextWeaponUpgradeIndex
	{
		get { return (currentWeaponUpgradeIndex) < valuePack.weaponUpgradeIndices.Count ? valuePack.weaponUpgradeIndices[currentWeaponUpgradeIndex++] : -1; }
	}

	public int NextWeaponAttachmentIndex
	{
		get { return (currentWeaponAttachmentIndex) < valuePack.attachmentIndices.Count ? valuePack.attachmentIndices[currentWeaponAttachmentIndex++] : -1; }
	}

	public int NextWeaponPatternIndex
	{
		get { return (currentWeaponPatternIndex) < valuePack.patternIndices.Count ? valuePack.patternIndices[currentWeaponPatternIndex++] : -1; }
		
	}

	/// <summary>
	/// Write-only: assigning sets all six cursors to the value, so assigning 0 restarts every
	/// Next*Index walk.
	/// </summary>
	public int ResetIndices
	{
		set
		{
			currentVestIndex = value;
			currentTattooIndex = value;
			currentWeaponIndex = value;
			currentWeaponUpgradeIndex = value;
			currentWeaponAttachmentIndex = value;
			currentWeaponPatternIndex = value;
		}
	}
	
	public override string OriginalPriceString
	{
		get
		{
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            FrontendDiscountContainer frontendDiscounts = player.GetDiscountContainer();
            float price = valuePack.PriceFloat;
            switch (TypeOfCurrency)
            {
                case CURRENCY_COINS:
                    // The {0:n0} format adds group separators and no decimals, so 1500 shows as
                    // 1,500 in the current culture. The bracketed hex codes are NGUI colour tags
                    // around the currency symbol and the amount.
                    return "[FFFFFF]{[-][D8D4D5]" + String.Format("{0:n0}", price) + "[-]";
                case CURRENCY_GOLD:
                    return "[FFFFFF]^[-][FBC321]" + String.Format("{0:n0}", price) + "[-]";
                case CURRENCY_REALMONEY:
                    return "real money purchase not supported yet";
                default:
                    return string.Empty;
            }
		}
	}
	
	public override string DiscountPriceString
	{
		get
		{	
            CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
            FrontendDiscountContainer frontendDiscounts = player.GetDiscountContainer();
            float price = valuePack.PriceFloat;
            // The discount is a fraction looked up by the pack's SwrveID. Price 200 with discount
            // 0.3 gives 200 - 60 = 140. The result is floored at 1 before formatting.
            float discount = frontendDiscounts.GetDiscountModifier(valuePack.SwrveID);
            price -= price * discount;
            price = Mathf.Max(1, price);
            switch (TypeOfCurrency)
            {
                case CURRENCY_COINS:
                    return "[FFFFFF]{[-][D8D4D5]" + String.Format("{0:n0}", price) + "[-]";
                case CURRENCY_GOLD:
                    return "[FFFFFF]^[-][FBC321]" + String.Format("{0:n0}", price) + "[-]";
                case CURRENCY_REALMONEY:
                    return "real money purchase not supported yet";
                default:
                    return string.Empty;
            }
		}
	}
	
	public override bool Buy ()
	{
		// Granting depends on a ValuePackBuyer component on the parent transform, which grants the
		// pack's contents and marks this index as bought.
		if( ((ValuePackBuyer)transform.parent.GetComponent<ValuePackBuyer>()).BuyValuePack( valuePack, index ) )
		{
			SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Value_Pack));	
			
			var currencyUsedBinary = (TypeOfCurrency == CURRENCY_COINS) ? true : false;
			
			
			AnalyticsSubmitter.Instance.SubmitAnyPurchase			
			(
				AnalyticsSubmitter.PurchaseStatType.Value_Pack_Any, 
				valuePack.SwrveID,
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
            // Repeatable packs are always purchasable; other packs only until the player's bought
            // flag for this index is set.
            if (valuePack.CanBuyMoreThanOnce)
            { 
                return true;
            }
			return ( CustomisationPlayer.GetPersistentInstance().GetValuePackBought( index ) == false );
		}
	}

	public override string Sprite
	{
		get
		{
			return valuePack.TitleSprite;
		}
	}

    public string BottomSprite
    {
        get
        {
            return valuePack.BottomSprite;
        }
    }

    public string BottomDescription
    {
        get
        {
            return valuePack.BottomDescription;
        }
    }

    public string TitleSprite
    {
        get
        {
            return valuePack.TitleSprite;
        }
    }

    public string TitleDescription
    {
        get
        {
            return valuePack.TitleDescription;
        }
    }

	public override string Name
	{
		get
		{
			return valuePack.NameLocalisationKey;
		}
	}

	public override string Description
	{
		get
		{
			return valuePack.DescriptionLocalisationKey;
		}
	}

    public override float Price
    {
        get
        {
			// Applies the inherited Discount without the floor of 1 that DiscountPriceString uses;
			// 200 with Discount 0.3 gives 140.
			float rawMoneyValue = float.Parse( valuePack.PriceFloat.ToString() );
			float value = rawMoneyValue - (rawMoneyValue * Discount);
	        return value;
        }
    }

	public override float OriginalPrice
	{
		get
		{
			return valuePack.PriceFloat;
		}
	}

	public override float StarPrice
	{
		get
		{
			return valuePack.StarPrice;
		}
	}
	
	

    public override int TypeOfCurrency
    {
        get
        {
			// The pack's currencyType is cast to int so it can be compared with the CURRENCY_*
			// constants.
			return (int)valuePack.currencyType;
        }
    }

	public override bool StarLocked
	{
		get
		{
			return SingletonBehaviour<LevelProgressionData>.Instance.GetTotalStarCount() < valuePack.StarPrice;
		}
	}

	protected override void ApplyItemIndex( int index )
	{
		// The index is stored whichever list is used, and IsPurchasable and Buy both key the
		// bought flag on it.
		this.index = index;
        if (ifunityAdd == false)//用思得瑞的
        {
            valuePack = CustomisationMgr.GetFromCustomisationCentral().allValuePacks[index];
        }
        else
        {
            //用unity的
            valuePack = CustomisationMgr.GetFromCustomisationCentral().UnityAddPropsValues[index];
        }
       
		
	}
}
