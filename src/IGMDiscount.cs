/// <summary>
/// Applies a gold and coin discount to an item in the shop chosen by mGuiMenu, then prompts that
/// item. OK acts as Yes and No does nothing. With no shop found, the Yes response is deferred to
/// the main menu, and IsValidToTrigger returns true.
/// </summary>
public class IGMDiscount : IGMAction
{
	string mItemReference;
	float mGoldDiscount;
	float mCoinDiscount;
	string mGuiMenu;

	public IGMDiscount(string itemReference, string guiMenu, float goldDiscount, float coinDiscount)
	{
		mItemReference = itemReference;
		mGoldDiscount = goldDiscount;
		mCoinDiscount = coinDiscount;
		mGuiMenu = guiMenu;
	}

	public override void CompleteActionOKResponse()
	{
		CompleteActionYesResponse();
	}
	
	public override void CompleteActionYesResponse()
	{
		IFrontendShopMediator guiShop = GetShopInterface(mGuiMenu);
		if(guiShop != null)
		{
			guiShop.ApplyDiscount(mItemReference, mGoldDiscount, mCoinDiscount);
			guiShop.PromptItem(mItemReference);
		}
		else
		{
			DeferTilMainMenuYesResponse();
		}
	}
	
	public override void CompleteActionNoResponse()
	{
	}

	public override bool IsValidToTrigger()
	{
		IFrontendShopMediator guiShop = GetShopInterface(mGuiMenu);
		if(guiShop != null)
		{
			return guiShop.IsDiscountValid(mItemReference);
		}
		return true;
	}
}
