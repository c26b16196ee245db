/// <summary>
/// Base for in-game message actions. Subclasses receive CharacterID, CopyText, PlayerHasChoice and
/// SwrveID only through Factory, because the setters are private.
/// </summary>
public abstract class IGMAction
{
	public string CharacterID { get; private set; } /* Who'll be the one saying it? */
	public string CopyText { get; private set; } /* And what'll they say? */
	public bool PlayerHasChoice { get; private set; } /* Will the player have to respond? */
	public string SwrveID { get; private set; }
	
	public abstract void CompleteActionOKResponse(); /* What should happen once this IGMAction has been darn well completed? */
	public abstract void CompleteActionYesResponse(); /* What should happen if the player hits the "Yes" button? */
	public abstract void CompleteActionNoResponse(); /* What should happen if the player hits the "No" button? */

	public static IGMAction Factory(string swrveID, string actionName, string characterID, string copyText, string itemReference, string guiMenu, float goldDiscount, float coinDiscount, bool yesNoButtons)
	{
		IGMAction newAction = null;

		// Matching ignores case. For example, "gift" and "Gift" both build an IGMGift.
		string actionUpper = actionName.ToUpper();

		if(actionUpper == "GIFT")
		{
			newAction = new IGMGift(itemReference, guiMenu);
		}
		else if (actionUpper == "DISCOUNT")
		{
			newAction = new IGMDiscount(itemReference, guiMenu, goldDiscount, coinDiscount);
		}
		else if (actionUpper == "PROMPT")
		{
			newAction = new IGMPrompt(itemReference, guiMenu);
		}
		else if (actionUpper == "INFORM")
		{
			newAction = new IGMInform();
		}
        else if (actionUpper == "START_GAME")
        {
            newAction = new IGMStartGame();
        }
		else if (actionUpper == "CHAIN")
		{
			newAction = new IGMChainAction(itemReference);
		}
		else if (actionUpper == "CUSTOM_UI")
		{
			newAction = new IGMCustomUIAction(itemReference);
		}
		else
		{
           // Unknown names are logged and Factory returns null, so callers must handle null.
           NTExtensions.LogErrorTime("No idea what the Action \"" + actionUpper + "\" means");
		}

		if(newAction != null)
		{
			newAction.CharacterID = characterID;
			newAction.CopyText = copyText;
			newAction.PlayerHasChoice = yesNoButtons;
			newAction.SwrveID = swrveID;
		}

		return newAction;
	}

	/// <summary>
	/// Returns whether this action is valid for this player to receive. For instance a discount may only be valid if
	/// the item being discounted isn't already owned.
	/// </summary>
	/// <returns><c>true</c>, if to trigger was ised, <c>false</c> otherwise.</returns>
	public virtual bool IsValidToTrigger()
	{
		return true;
	}

	/// <summary>
	/// Returns the name to save this into the player's saved actions dictionary - though note this only saves the
	/// "class name" of the loaded action. For anything more complex, make sure the class implements ISaveable and
	/// include s it into the IGMActionSaveState enum
	/// </summary>
	/// <returns>The save name.</returns>
	public string GetSaveName()
	{
		// The save name is the runtime type name, so renaming a subclass changes what existing
		// saves refer to.
		string className = GetType().Name;	// Because it's a cheap must work - for now - method :D
		return className;
	}

	protected void DeferTilMainMenuYesResponse()
	{
		// Queues this action to be replayed with the given button response once the main menu is
		// reached. Subclasses use it when no shop can be reached.
		IGMManager.GetFromInGameMessaging().RequestActionOnMainMenu(this, IGMManager.ButtonResponse.BR_Affirmative);
	}

	protected void DeferTilMainMenuNoResponse()
	{
		IGMManager.GetFromInGameMessaging().RequestActionOnMainMenu(this, IGMManager.ButtonResponse.BR_Negative);
	}

	protected void DeferTilMainMenuOkResponse()
	{
		IGMManager.GetFromInGameMessaging().RequestActionOnMainMenu(this, IGMManager.ButtonResponse.BR_Acknowledge);
	}

	protected static IFrontendShopMediator GetShopInterface(string guiMenu)
	{
		// Matching ignores case. A null guiMenu throws here. Unknown menus log and return null,
		// which callers treat as "defer".
		string guiUpper = guiMenu.ToUpper();

		if(guiUpper == "PERKS")
		{
			return FrontendConsumablesMediator.GetFromCustomisationCentral();
		}
		else if(guiUpper == "WEAPONS")
		{
			return FrontendWeaponsMediator.GetFromCustomisationCentral();
		}
		else if(guiUpper == "DOJO")
		{
			return FrontendDojoMediator.GetFromCustomisationCentral();
		}
		else if(guiUpper == "GEARS")
		{
			return FrontendGearMediator.GetFromCustomisationCentral();
		}
        else
        {
            NTExtensions.LogErrorTime("Unable to find the shop that goes with \"" + guiMenu + "\"");
        }

		return null;
	}
}
