using System;

/// <summary>
/// An item offered for purchase in the main menu / in game shop (CustomisationMgr.UnityInGameBuyItems).
/// </summary>
[Serializable]
public class MainMenuShopItem : CustomisationMgr.ShopItem
{
}
