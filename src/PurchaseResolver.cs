using UnityEngine;

public class PurchaseResolver
{
	/// <summary>
	/// This just adds the currency amount in the PlayerPrefs as applicable.
	/// Make sure you save the accounting data *AFTER* this is called, otherwise you get conflict and no real-currency transaction.
	/// </summary>
    public void CompletePurchase(IAPItem itemPurchased, bool iffirst = false)
    {
		// Get Cutomisationplayer 
		CustomisationPlayer mPlayerCustomisation = CustomisationPlayer.GetPersistentInstance();

        decimal dec;
        if (!itemPurchased.TryGetPrice(out dec))
        {
            NTExtensions.LogErrorTime(string.Format("NT: \"{0}\" does not have an amount specified.", itemPurchased.FriendlyName));
            // With no price, -1 is recorded as the amount spent.
            dec = -1;
        }
        
        switch (itemPurchased.Currency)
        {
            case IAPCurrencyType.Cash:
            default:
				//use dec to replace itemPurchased.Dollars, because of Play Store cannot deal with local currency.
				mPlayerCustomisation.AddCoinBought(itemPurchased.Units+itemPurchased.addMoney, (float)dec, itemPurchased.SwrveID);
				break;
			case IAPCurrencyType.Gold:
				if(mPlayerCustomisation.getsetmFirstPurchase == "true")
				{
					// The flag is cleared before the pack is granted, so the first-purchase pack
					// is granted only once. Every pack whose UniqueID matches exactly is granted.
					mPlayerCustomisation.ChangemFirstPurchase("false");
					
					foreach (var item in CustomisationMgr.GetFromCustomisationCentral().Unity_ALLRewardPacksges)
					{
						if("firestpurchasePackage" == item.UniqueID)
							item.getRewardInPackage();
					}
				}
				
                //use dec to replace itemPurchased.Dollars, because of Play Store cannot deal with local currency.
				mPlayerCustomisation.AddGoldBought(itemPurchased.Units+itemPurchased.addMoney, (float)dec, itemPurchased.SwrveID);
                break;
        }

		decimal aDollarValueToUse = 0;
		// Analytics are sent only when a UK price exists, for both currencies.
		if(itemPurchased.TryGetPriceForCountry(NTCountry.UK, out aDollarValueToUse))
		{
			AnalyticsSubmitter.Instance.SubmitGoldBought((float) aDollarValueToUse);
		}
    }
}
