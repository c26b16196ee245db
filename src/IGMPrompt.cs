/// <summary>
/// Answer action that opens a shop item on Yes or OK and ignores No.
/// </summary>
public class IGMPrompt : IGMAction
{
	private string mItemReference;	//Weapon tag or upgrade ID e.g. Pistol, GearLevel00

	private string mGuiMenu;

	public IGMPrompt(string itemReference, string guiMenu)
	{
		mItemReference = itemReference;
		mGuiMenu = guiMenu;
	}

	public override void CompleteActionOKResponse()
	{
		//Yes and OK both do the same, I am leaving this code here in case we need duplication
		//of the code later on though.
		CompleteActionYesResponse();
	}

	public override void CompleteActionYesResponse()
	{
		// A null mediator means the named shop screen is not reachable right now.
		IFrontendShopMediator shopInterface = GetShopInterface(mGuiMenu);
		if (shopInterface != null)
		{
			shopInterface.PromptItem(mItemReference);
		}
		else
		{
			//We are not in the shop, or we cannot find the mediator
			//try defering that til we are back in the main menu
			//Though this will never be perfect, this is more of a
			//failsafe than anything.
			//Defering til main menu does NOT defer the whole action
			//because the action does NOT store the response value, it only
			//does what the response is asking for.
			DeferTilMainMenuYesResponse();
		}
	}

	public override void CompleteActionNoResponse()
	{
		//This button does NOTHING on NO.
	}
}
