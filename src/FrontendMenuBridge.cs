/*
 * A single persistent object named MenuBridge carries requests from gameplay scenes into the main
 * menu. Request methods store report cards and a target screen and set signalSent. When the next
 * scene loads, OnLevelWasLoaded turns that into transitionOnUpdate, and Update then finds the
 * matching jump button and sends it OnClick, trying again each frame until the button exists. Gear
 * prompts take another route: they store the item details and ask LevelManager to load the main
 * menu with a callback that opens the prompt and clears the stored values.
 */
using UnityEngine;

public class FrontendMenuBridge : MonoBehaviour {
	public enum StartingScreen { Standard, Reward, Failure, EndlessComplete, Character, Perks ,InGameMessaging,FailureTimeout,Other }

	StartingScreen whichSignal;
	bool signalSent = false;
	bool transitionOnUpdate = false;

	string promptWeaponName;
	int promptWeaponLevel = 0;
	string promptWeaponAttachment;
	string promptVest;

	public FrontendReportCard floorReport = new FrontendReportCard();
	public FrontendEndlessReportCard endlessReport = new FrontendEndlessReportCard();
	

	/// <summary>
	/// Finds the bridge by object name; if the object is absent or lacks this component, it logs
	/// and returns null.
	/// </summary>
	public static FrontendMenuBridge GetPersistentMenuBridge()
	{
		string name = "MenuBridge";
		
		GameObject go = GameObject.Find(name);
		if(go)
		{
			FrontendMenuBridge f = go.GetComponent<FrontendMenuBridge>();
			if(f != null)
			{
				return f;
			}
			else
			{
				NTExtensions.LogErrorTime("Found the \"" + name + "\" game object but it does not have a FrontendMenuBridge component on it");
				return null;
			}
		}
		else
		{
			NTExtensions.LogWarningTime("Could not find the \"" + name + "\" game object. It is created as part of the MainMenu scene and then persists");
			return null;
		}
	}

	void Awake()
	{
		// Only the instance that the name lookup returns survives scene loads; any other copy
		// destroys itself.
		if(this == GetPersistentMenuBridge())
		{
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}

        // Runs for both the surviving copy and the destroyed ones.
        LocaleManager.DetermineLocale();
	}
	
	public void RequestRewardScreen(FrontendReportCard reportCard)
	{
		floorReport = reportCard;
		// Resets the endless report so that only the floor report carries data.
		endlessReport = new FrontendEndlessReportCard();

		whichSignal = StartingScreen.Reward;
		signalSent = true;
	}
	
	public void RequestFailureScreen(FrontendReportCard reportCard)
	{
		floorReport = reportCard;
		endlessReport = new FrontendEndlessReportCard();

		whichSignal = StartingScreen.Failure;
		signalSent = true;
	}

    public void RequestFailureTimeoutScreen(FrontendReportCard reportCard)
    {
        // Unlike RequestFailureScreen, this leaves the endless report as it was.
        floorReport = reportCard; 

        whichSignal = StartingScreen.FailureTimeout;
        signalSent = true;
    }

	public void RequestEndlessCompleteScreen(FrontendEndlessReportCard reportCard)
	{
		endlessReport = reportCard;
		floorReport = new FrontendReportCard();
		
		whichSignal = StartingScreen.EndlessComplete;
		signalSent = true;


        // Endless analytics are submitted as soon as the completion screen is requested.
        EndlessPurchaseAnalyticsContainer.Instance.Submit();
	}
	
	public void RequestCharacterScreen()
	{
		// Character and perks requests carry no report, so the previous floorReport is kept.
		whichSignal = StartingScreen.Character;
		signalSent = true;
	}
	
	public void RequestPerksScreen()
	{
		whichSignal = StartingScreen.Perks;
		signalSent = true;
	}

	public void RequestInGameMessaging()
	{
		whichSignal = StartingScreen.InGameMessaging;
		signalSent = true;
	}

	public void RequestPromptWeapon(string weaponName, int weaponLevel)
	{
		promptWeaponName = weaponName;
		promptWeaponLevel = weaponLevel;

        // PromptWeapon is passed as the callback, and it reads the values stored just above.
        SingletonBehaviour<LevelManager>.Instance.LoadMainMenuForRecommendedGear(PromptWeapon);
	}
	
	public void RequestPromptAttachment(string weaponName, int weaponLevel, string attachmentID)
	{
		promptWeaponName = weaponName;
		promptWeaponLevel = weaponLevel;
		promptWeaponAttachment = attachmentID;

        SingletonBehaviour<LevelManager>.Instance.LoadMainMenuForRecommendedGear(PromptAttachment);
	}
	
	public void RequestPromptVest(string vestID)
	{
		promptVest = vestID;

        SingletonBehaviour<LevelManager>.Instance.LoadMainMenuForRecommendedGear(PromptVest);
	}
	
	void PromptWeapon()
	{
		var mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		
		mediator.PromptItem(promptWeaponName, promptWeaponLevel, true);
		
		// The stored prompt values are cleared after use so that the next prompt starts fresh.
		promptWeaponName = string.Empty;
		promptWeaponLevel = 0;
	}
	
	void PromptAttachment()
	{
		var faceplate = FrontendWeaponsMediator.GetFromCustomisationCentral();
		faceplate.PromptAttachment(promptWeaponName, promptWeaponLevel, promptWeaponAttachment, true);
			
		promptWeaponName = string.Empty;
		promptWeaponLevel = 0;
		promptWeaponAttachment = string.Empty;
	}
	
	void PromptVest()
	{
		var vest = FrontendGearMediator.GetFromCustomisationCentral();
		vest.PromptVest(promptVest, true);
			
		promptVest = string.Empty;
	}

	void OnLevelWasLoaded()
	{
		// A request made before a scene load is acted on only after the load completes, in Update.
		if(signalSent)
		{
			transitionOnUpdate = true;
			signalSent = false;
		}
	}
	
	void Update()
	{
		if(transitionOnUpdate)
		{
			// In-game messaging finishes directly through its manager, with no jump button
			// involved.
			if(whichSignal == StartingScreen.InGameMessaging)
			{
				IGMManager igmManager = IGMManager.GetFromInGameMessaging();

				igmManager.CompleteMainMenuActions();
				transitionOnUpdate = false;
			}
			else
			{
				// Standard and Other have no button name mapped here.
				string goToLookFor = string.Empty;
				if(whichSignal == StartingScreen.Reward)
				{
					goToLookFor = "Button_JumpToFloorComplete";
				}
				else if(whichSignal == StartingScreen.Failure)
				{
					goToLookFor = "Button_JumpToFailure";
				}
                else if (whichSignal == StartingScreen.FailureTimeout)
                {
                    goToLookFor = "Button_JumpToFailureTimeout";
                }
				else if(whichSignal == StartingScreen.EndlessComplete)
				{
					goToLookFor = "Button_JumpToEndlessComplete";
				}
				else if(whichSignal == StartingScreen.Character)
				{
					goToLookFor = "Button_JumpToCharacter";
				}
				else if(whichSignal == StartingScreen.Perks)
				{
					goToLookFor = "Button_JumpToSupplies";
				}
		
				GameObject go = GameObject.Find(goToLookFor);
				// If the button is not in the scene yet, transitionOnUpdate stays true and the
				// lookup repeats next frame.
				if(go)
				{
					go.SendMessage("OnClick");
		
					transitionOnUpdate = false;
					
					// Endless completion skips the reward mediator; Character only opens its
					// screen; every other screen passes floorReport to OnLevelComplete, and Reward
					// also starts the reward screen.
					if(whichSignal != StartingScreen.EndlessComplete)
					{
						FrontendRewardMediator rewardMediator = FrontendRewardMediator.GetFromCustomisationCentral();
						if (whichSignal != StartingScreen.Character) rewardMediator.OnLevelComplete(floorReport);
						if(whichSignal == StartingScreen.Reward)
						{
							rewardMediator.OnStartRewardScreen();
						}
					}
				}
			}
		}
	}
}
