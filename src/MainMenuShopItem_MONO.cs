using UnityEngine;

/// <summary>
/// Put on a shop entry of the main menu / in-game shop: names its item in CustomisationMgr.UnityInGameBuyItems
/// by swrve ID, and gives unityBuyPackage the item's price and currency (coins when it has a coin price).
/// </summary>
public class MainMenuShopItem_MONO : MonoBehaviour
{
	/// <summary>Returned when the item is not in the catalogue, so it can't be afforded.</summary>
	private const int MissingItemPrice = 999999;

	public string SwriveId;

	public bool ifcoin()
	{
		var item = CustomisationMgr.GetFromCustomisationCentral().UnityInGameBuyItems.Find(x => x.swrveID == SwriveId);
		return item != null && item.coinPrice > 0;
	}

	public int getPrices()
	{
		var item = CustomisationMgr.GetFromCustomisationCentral().UnityInGameBuyItems.Find(x => x.swrveID == SwriveId);
		if (item == null)
		{
			NTExtensions.LogErrorTime("No in-game shop item " + SwriveId);
			return MissingItemPrice;
		}
		return item.coinPrice > 0 ? item.coinPrice : item.goldPrice;
	}
}
