/// <summary>
/// Gifts the referenced item and shows it in the shop matched by mGuiMenu. Yes acts as OK and No
/// does nothing. With no shop found, the OK response is deferred to the main menu.
/// </summary>
public class IGMGift : IGMAction
{
	private string mItemReference;
	private string mGuiMenu;
	public IGMGift(string itemReference, string guiMenu)
	{
		mItemReference = itemReference;
		mGuiMenu = guiMenu;
	}

	override public void CompleteActionOKResponse()
	{
		IFrontendShopMediator guiShop = GetShopInterface(mGuiMenu);
		if(guiShop != null)
		{
			guiShop.GiftItem(mItemReference);
			guiShop.PromptItem(mItemReference);
		}
		else
		{
			DeferTilMainMenuOkResponse();
		}
	}

	override public void CompleteActionYesResponse()
	{
		CompleteActionOKResponse();
	}

	override public void CompleteActionNoResponse()
	{
	}
}
