/*
 * Turns rows of event data into condition and action pairs, picks which in-game message to show at
 * each game trigger point, fills in a dialog template for it and routes the button press back to
 * the action. AddIGMEvent fills eventSources; Start builds allEvents and allChainEvents from those
 * rows and then restores fired state from PlayerPrefs. Each On... notifier first tells every
 * condition, then LookToTriggerEvent picks one true condition at that trigger point, shows its
 * action and saves. The dialog's button calls DealWithResponse, which completes the action
 * recorded by TriggerAction. IGMPanel reports enable and disable, and chain actions raised while a
 * panel is open wait until Update sees it closed.
 */
using System.Collections.Generic;
using UnityEngine;

public class IGMManager : MonoBehaviour
{
    /// <summary>
    /// Every panel must be one of these types
    /// </summary>
    public enum MessageBox
    {
        MB_OK,      //Got one button, with OK on it
        MB_YESNO    //Got two buttons, Yes and No
    }

    /// <summary>
    /// Every button must be one of these of responses
    /// </summary>
    public enum ButtonResponse
    {
        /// <summary>
        /// This means your are triggering an IGM action on yes regardless if a yes/no dialog or an ok dialog
        /// </summary>
        BR_Affirmative,

        /// <summary>
        /// This means your are triggering an IGM action on yes on a ok dialog
        /// </summary>
        BR_Acknowledge,

        /// <summary>
        /// This means your are triggering an IGM action on no on a yes/no dialog
        /// </summary>
        BR_Negative
    }
    /// <summary>
    /// This class is for the high level view for all of the characters which might be speaking in IGM messages
    /// </summary>
    [System.Serializable]
    public class InGameCharacter
    {
        /// <summary>
        /// This value is used by the IGM System to link an event or triggered event to be spoken by this person. It much match the data supplied in the csv
        /// </summary>
        public string uniqueName = string.Empty;

        /// <summary>
        /// The key in the localisation csv for this character's name
        /// </summary>
        public string displayNameLocKey = string.Empty;

        /// <summary>
        /// The name of the portrait in the GUI atlas.
        /// </summary>
        public string portraitName = string.Empty;

        /// <summary>
        /// The text on this character's okay button
        /// </summary>
        public string okButtonText = "Ok";

        /// <summary>
        /// The text on this character's yes button
        /// </summary>
        public string yesButtonText = "Yes";

        /// <summary>
        /// The text on this character's no button
        /// </summary>
        public string noButtonText = "No";
    }

    /// <summary>
    /// Values that DisplayPreviewValues uses to show a dialog by hand while the game runs; Start
    /// replaces them with these defaults.
    /// </summary>
    [System.Serializable]
    public class PreviewValues
    {
        /// <summary>
        /// Looked up with FindCharacter, so it must match an InGameCharacter uniqueName, ignoring
        /// case, or no dialog is shown.
        /// </summary>
        public string characterName = "mentor";
        /// <summary>
        /// TriggerTemplate passes this through Localization.instance.Get as a key, just as it does
        /// with an action's copy text.
        /// </summary>
        public string messageText = "I got a good deal on tattoos from my buddy down at ink4life.\n\nwant me to cut you in?";
        public MessageBox buttons = MessageBox.MB_YESNO;
    }

    /// <summary>
    /// One row of event data as given to AddIGMEvent. It is serialized with the component and only
    /// becomes a live event when InitialiseEvents runs in Start.
    /// </summary>
    [System.Serializable]
    public class EventSrc
    {
        /// <summary>
        /// Made unique among the rows by AddIGMEvent, and handed to the action factory.
        /// </summary>
        public string swrveID;
        /// <summary>
        /// The value "CHAIN" makes the row a chain event with no condition; any other value names
        /// the condition for IGMCondition.Factory.
        /// </summary>
        public string conditionName;
        /// <summary>
        /// LookToTriggerEvent keeps only the true conditions with the smallest number, so 1 beats
        /// 2.
        /// </summary>
        public int priority;
        public int frequency;
        public int downtime;
        public bool canFireMultiple;
        /// <summary>
        /// For CHAIN rows this is a free string matched exactly by TriggerChainAction; for other
        /// rows it goes to the condition factory.
        /// </summary>
        public string triggerPoint;
        public string actionName;
        public string characterID;
        public string copyText;
        public string itemReference;
        public string guiMenu;
        public float goldDiscount;
        public float coinDiscount;
        public bool yesNoButtons;

        public EventSrc(string iSwrveID, string iConditionName, int iPriority, int iFrequency, int iDowntime, bool iCanFireMultiple, string iTriggerPoint, string iActionName, string iCharacterID, string iCopyText, string iItemReference, string iGuiMenu, float iGoldDiscount, float iCoinDiscount, bool iYesNoButtons)
        {
            swrveID = iSwrveID;
            conditionName = iConditionName;
            priority = iPriority;
            frequency = iFrequency;
            downtime = iDowntime;
            canFireMultiple = iCanFireMultiple;
            triggerPoint = iTriggerPoint;
            actionName = iActionName;
            characterID = iCharacterID;
            copyText = iCopyText;
            itemReference = iItemReference;
            guiMenu = iGuiMenu;
            goldDiscount = iGoldDiscount;
            coinDiscount = iCoinDiscount;
            yesNoButtons = iYesNoButtons;
        }
    }

    /// <summary>
    /// Pairs a condition with the action it fires, and writes and reads that condition's saved
    /// state as one '|' separated entry.
    /// </summary>
    private class IGMEvent
    {
        public IGMCondition daCondition;
        public IGMAction daAction;

        public IGMEvent(IGMCondition cause, IGMAction effect)
        {
            daCondition = cause;
            daAction = effect;
        }

        /// <summary>
        /// Only conditions that fire once are saved. The entry holds 14 '|' separated parts: the
        /// two save names, then the labels ExtraID, Frequency, FiresOnce, Downtime, FloorsOfTrue
        /// and TriggerPoint, each followed by its value. A value containing '|' or '~' would change
        /// how IsLoaded and Load split the entry.
        /// </summary>
        public bool IsSaved(out string saveStr)
        {
            saveStr = string.Empty;
            if (daCondition.FiresOnceOnly)
            {
                saveStr = daCondition.GetSaveName() + "|" + daAction.GetSaveName()
                    + "|ExtraID|" + daCondition.GetExtraID()
                    + "|Frequency|" + daCondition.FloorFrequency.ToString()
                    + "|FiresOnce|" + daCondition.HasFired().ToString()
                    + "|Downtime|" + daCondition.GetRemainingDowntime().ToString()
                    + "|FloorsOfTrue|" + daCondition.GetFloorsSetTrue().ToString()
                    + "|TriggerPoint|" + daCondition.MyTriggerPoint.ToString();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only if the entry belongs to this event and its state was applied. Save
        /// names, extra ID, frequency and trigger point identify the event; fired flag, remaining
        /// downtime and floors set true are the state restored. Any parse failure is caught, logged
        /// and treated as no match.
        /// </summary>
        public bool IsLoaded(string loadStr)
        {
            string[] parts = loadStr.Split(new char[] { '|' });
            if (parts.Length != 14)
            {
                return false;
            }

            try
            {
                // Enum.Parse throws on a name the enum lacks, which lands in the catch below.
                IGMCondition.TriggerPoint loadedTrigger = (IGMCondition.TriggerPoint)System.Enum.Parse(typeof(IGMCondition.TriggerPoint), parts[13]);
                bool isMatch = daCondition.GetSaveName() == parts[0]
                    && daAction.GetSaveName() == parts[1]
                    && daCondition.GetExtraID() == parts[3]
                    && daCondition.FloorFrequency == int.Parse(parts[5])
                    && daCondition.MyTriggerPoint == loadedTrigger;
                if (!isMatch)
                {
                    return false;
                }
                // These label checks confirm the state values sit where they are read below.
                if (parts[6] != "FiresOnce")
                {
                    return false;
                }
                if (parts[8] != "Downtime")
                {
                    return false;
                }
                if (parts[10] != "FloorsOfTrue")
                {
                    return false;
                }

                // All three values are parsed before Load, so a bad number leaves the condition
                // unchanged.
                bool hasFired = bool.Parse(parts[7]);
                int remainingDowntime = int.Parse(parts[9]);
                int floorsSetTrue = int.Parse(parts[11]);
                daCondition.Load(hasFired, remainingDowntime, floorsSetTrue);
                return true;
            }
            catch
            {
                NTExtensions.LogErrorTime("Couldn't make sense of: \"" + loadStr + "\"");
                return false;
            }
        }
    }

    /// <summary>
    /// An action fired by name through TriggerChainAction rather than by a condition at a trigger
    /// point.
    /// </summary>
    private class IGMChainEvent
    {
        public string daTriggerPoint;
        public IGMAction daAction;

        public IGMChainEvent(string triggerPoint, IGMAction effect)
        {
            daTriggerPoint = triggerPoint;
            daAction = effect;
        }
    }

    /// <summary>
    /// Set through InitialiseTemplate from IGMPanel.Awake. TriggerTemplate needs both of them, even
    /// to show only one kind of dialog.
    /// </summary>
    public UIPanel choiceTemplate;
    public UIPanel okTemplate;

    /// <summary>
    /// The action whose dialog is on screen. It is set by TriggerAction and taken and cleared by
    /// DealWithResponse.
    /// </summary>
    private IGMAction actionAwaitingResponse;
    /// <summary>
    /// One slot for a chain action raised while a panel was open. A second one replaces the first
    /// after logging an error.
    /// </summary>
    private IGMAction actionAwaitingTrigger;
    /// <summary>
    /// Kept together with mDeferredResponse across the main menu load so that
    /// CompleteMainMenuActions can finish it there.
    /// </summary>
    private IGMAction mDeferredAction;
    private ButtonResponse mDeferredResponse;
    private bool isIGMPanelEnabled;
    /// <summary>
    /// Set only when an OK dialog opens; DealWithResponse measures time viewed from it.
    /// </summary>
    private float timeStartedIGM;

    /// <summary>
    /// Filled by GetFromInGameMessaging and cleared on level load and on destroy so that the next
    /// lookup searches again.
    /// </summary>
    private static IGMManager cachedIGMManager;

    #region private data
    public List<InGameCharacter> allInGameCharacters = new List<InGameCharacter>();
    #endregion

    public PreviewValues preview = new PreviewValues();

    [SerializeField]
    private List<EventSrc> eventSources = new List<EventSrc>();

    private List<IGMEvent> allEvents = new List<IGMEvent>();
    private List<IGMChainEvent> allChainEvents = new List<IGMChainEvent>();

    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its own game object in Awake.
    /// </summary>
    private static bool OnlyOne = false;

    /// <summary>
    /// Searches the scene for the object named InGameMessaging once and then reuses the cached
    /// component. Returns null when the object is missing, and logs an error when the object lacks
    /// the component.
    /// </summary>
    public static IGMManager GetFromInGameMessaging()
    {
        if (cachedIGMManager == null)
        {
            string objectName = "InGameMessaging";
            GameObject messagingObject = GameObject.Find(objectName);
            if (messagingObject)
            {
                cachedIGMManager = messagingObject.GetComponent<IGMManager>();
                if (cachedIGMManager == null)
                {
                    NTExtensions.LogErrorTime("Found the \"" + objectName + "\" game object but it does not have a IGMManager component on it");
                }
            }
        }
        return cachedIGMManager;
    }

    private static void ClearLookupCache()
    {
        cachedIGMManager = null;
    }

    /// <summary>
    /// Starts a refill of the rows, to be followed by AddIGMEvent calls. Rows only become events
    /// when Start runs InitialiseEvents.
    /// </summary>
    public void BeginRepopulation()
    {
        eventSources.Clear();
    }

    /// <summary>
    /// An empty ID falls back to the copy text, and an ID already used gets '_' appended. For
    /// example, with a row "intro" already stored, a new "intro" is stored as "intro_" and the
    /// change is logged.
    /// </summary>
    public void AddIGMEvent(string swrveID, string conditionName, int priority, int frequency, int downtime, bool canFireMultiple, string triggerPoint, string actionName, string characterID, string copyText, string itemReference, string guiMenu, float goldDiscount, float coinDiscount, bool yesNoButtons)
    {
        bool invalidID = false;
        if (swrveID == string.Empty)
        {
            invalidID = true;
            swrveID = copyText;
        }
        foreach (EventSrc existing in eventSources)
        {
            if (existing.swrveID == swrveID)
            {
                invalidID = true;
                swrveID += "_";
            }
        }
        if (invalidID)
        {
            NTExtensions.LogErrorTime("IGM message with text " + copyText + " has invalid swrveID.  Using " + swrveID);
        }
        eventSources.Add(new EventSrc(swrveID, conditionName, priority, frequency, downtime, canFireMultiple, triggerPoint, actionName, characterID, copyText, itemReference, guiMenu, goldDiscount, coinDiscount, yesNoButtons));
    }

    public void EndRepopulation()
    {
    }

    /// <summary>
    /// Rows whose action factory returns null are dropped. CHAIN rows keep only their action and
    /// trigger string. Other rows are also dropped when the condition factory returns null.
    /// </summary>
    private void InitialiseEvents()
    {
        allEvents.Clear();
        foreach (EventSrc src in eventSources)
        {
            IGMAction action = IGMAction.Factory(src.swrveID, src.actionName, src.characterID, src.copyText, src.itemReference, src.guiMenu, src.goldDiscount, src.coinDiscount, src.yesNoButtons);
            if (action != null)
            {
                if (src.conditionName == "CHAIN")
                {
                    allChainEvents.Add(new IGMChainEvent(src.triggerPoint, action));
                }
                else
                {
                    IGMCondition condition = IGMCondition.Factory(src.conditionName, src.priority, src.frequency, src.downtime, src.canFireMultiple, src.triggerPoint);
                    if (condition != null)
                    {
                        allEvents.Add(new IGMEvent(condition, action));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps one manager alive across scene loads, which the deferred main menu action relies on.
    /// </summary>
    private void Awake()
    {
        if (OnlyOne)
        {
            Destroy(gameObject);
        }
        else
        {
            OnlyOne = true;
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// Events must exist before Load, because Load matches saved entries against allEvents.
    /// </summary>
    private void Start()
    {
        preview = new PreviewValues();
        InitialiseEvents();
        Load();
    }

    private void OnLevelWasLoaded()
    {
        ClearLookupCache();
    }

    private void OnDestroy()
    {
        ClearLookupCache();
    }

    /// <summary>
    /// Any panel type other than the two handled is logged and ignored.
    /// </summary>
    public void InitialiseTemplate(IGMPanel.ButtonsType buttonType, UIPanel uiPanel)
    {
        if (buttonType == IGMPanel.ButtonsType.YesNoChoice)
        {
            choiceTemplate = uiPanel;
        }
        else if (buttonType == IGMPanel.ButtonsType.OnlyOK)
        {
            okTemplate = uiPanel;
        }
        else
        {
            NTExtensions.LogErrorTime("Unknown enum type " + buttonType.ToString());
        }
    }

    /// <summary>
    /// Shows a waiting chain action once no IGM panel is open, then empties the slot.
    /// </summary>
    private void Update()
    {
        if (actionAwaitingTrigger != null && !isIGMPanelEnabled)
        {
            TriggerAction(actionAwaitingTrigger);
            actionAwaitingTrigger = null;
        }
    }

    /// <summary>
    /// The open state is a single flag, not a count, so two panels open at once are only logged.
    /// </summary>
    public void OnIGMPanelEnable()
    {
        if (isIGMPanelEnabled)
        {
            NTExtensions.LogErrorTime("Two IGM Panels are enabled at the same time. BAD TIMES.");
        }
        isIGMPanelEnabled = true;
    }

    public void OnIGMPanelDisable()
    {
        if (!isIGMPanelEnabled)
        {
            NTExtensions.LogErrorTime("IGM Panel is disabling when it never told us it was enabled. VERY BAD TIMES");
        }
        isIGMPanelEnabled = false;
    }

    /// <summary>
    /// Also invoked by name from RequestFloorCompleteIGM, so renaming it breaks that delayed call.
    /// It notifies CustomisationPlayer after the message choice whether or not anything fired.
    /// </summary>
    public void OnFloorComplete()
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnFloorComplete();
        }
        LookToTriggerEvent(IGMCondition.TriggerPoint.FloorComplete, false);

        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        if (player != null)
        {
            player.OnIGMFloorCompleteFinished();
        }
    }

    public void OnEndlessComplete()
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnEndlessComplete();
        }
        LookToTriggerEvent(IGMCondition.TriggerPoint.EndlessComplete, false);
    }

    /// <summary>
    /// Returns whether an event fired at tower entry.
    /// </summary>
    public bool OnTowerEntry(int districtID, int towerID)
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnTowerEntry(districtID, towerID);
        }
        return LookToTriggerEvent(IGMCondition.TriggerPoint.TowerEntry, false);
    }

    public void OnDistrictEntry(int districtID)
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnDistrictEntry(districtID);
        }
        LookToTriggerEvent(IGMCondition.TriggerPoint.DistrictEntry, false);
    }

    public void OnCityEntry()
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnCityEntry();
        }
        LookToTriggerEvent(IGMCondition.TriggerPoint.CityEntry, false);
    }

    /// <summary>
    /// Returns whether an event fired at main menu entry.
    /// </summary>
    public bool OnMainMenuEntry()
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnMainMenuEntry();
        }
        return LookToTriggerEvent(IGMCondition.TriggerPoint.MainMenuEntry, false);
    }

    /// <summary>
    /// A suppress request from the gear mediator is used up here: the event is still chosen and
    /// marked fired, but not shown. The mediator is cleared so that later entries show messages
    /// again. Without CustomisationCentral in the scene there is no suppression.
    /// </summary>
    public void OnGearsMenuEntry()
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnGearsMenuEntry();
        }

        bool suppress = false;
        GameObject customisationCentral = GameObject.Find("CustomisationCentral");
        if (customisationCentral != null)
        {
            FrontendGearMediator mediator = FrontendGearMediator.GetFromCustomisationCentral();
            if (mediator.DoesSuppressIGM())
            {
                suppress = true;
                mediator.UnsuppressIGM();
            }
        }
        LookToTriggerEvent(IGMCondition.TriggerPoint.GearsMenuEntry, suppress);
    }

    /// <summary>
    /// Uses the same suppression handling as OnGearsMenuEntry, through the weapons mediator.
    /// </summary>
    public void OnWeaponsMenuEntry()
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnWeaponsMenuEntry();
        }

        bool suppress = false;
        GameObject customisationCentral = GameObject.Find("CustomisationCentral");
        if (customisationCentral != null)
        {
            FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
            if (mediator.DoesSuppressIGM())
            {
                suppress = true;
                mediator.UnsuppressIGM();
            }
        }
        LookToTriggerEvent(IGMCondition.TriggerPoint.WeaponsMenuEntry, suppress);
    }

    /// <summary>
    /// Uses the same suppression handling as OnGearsMenuEntry, through the dojo mediator.
    /// </summary>
    public void OnDojoMenuEntry()
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnDojoMenuEntry();
        }

        bool suppress = false;
        GameObject customisationCentral = GameObject.Find("CustomisationCentral");
        if (customisationCentral != null)
        {
            FrontendDojoMediator mediator = FrontendDojoMediator.GetFromCustomisationCentral();
            if (mediator.DoesSuppressIGM())
            {
                suppress = true;
                mediator.UnsuppressIGM();
            }
        }
        LookToTriggerEvent(IGMCondition.TriggerPoint.DojoMenuEntry, suppress);
    }

    /// <summary>
    /// Uses the same suppression handling as OnGearsMenuEntry, through the consumables mediator.
    /// </summary>
    public void OnSuppliesMenuEntry()
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnSuppliesMenuEntry();
        }

        bool suppress = false;
        GameObject customisationCentral = GameObject.Find("CustomisationCentral");
        if (customisationCentral != null)
        {
            FrontendConsumablesMediator mediator = FrontendConsumablesMediator.GetFromCustomisationCentral();
            if (mediator.DoesSuppressIGM())
            {
                suppress = true;
                mediator.UnsuppressIGM();
            }
        }
        LookToTriggerEvent(IGMCondition.TriggerPoint.SuppliesMenuEntry, suppress);
    }

    public void OnSkillPowerPurchase_SpecialCase()
    {
        foreach (IGMEvent evt in allEvents)
        {
            evt.daCondition.OnSkillPowerPurchase();
        }
        LookToTriggerEvent(IGMCondition.TriggerPoint.PowerSkillPurchase, false);
    }

    /// <summary>
    /// Stores the action and response, asks the menu bridge for in-game messaging, then loads the
    /// MainMenu scene. The action only completes when CompleteMainMenuActions is called later.
    /// </summary>
    public void RequestActionOnMainMenu(IGMAction action, ButtonResponse response)
    {
        SetDeferredAction(action, response);

        FrontendMenuBridge menuBridge = FrontendMenuBridge.GetPersistentMenuBridge();
        if (menuBridge)
        {
            menuBridge.RequestInGameMessaging();
        }
        else
        {
            NTExtensions.LogErrorTime("Couldn't find the main menu bridge????");
        }
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Invoke calls by method name after the delay in seconds, so it depends on the OnFloorComplete
    /// and OnEndlessComplete names.
    /// </summary>
    public void RequestFloorCompleteIGM(float delay, bool forEndless)
    {
        if (!forEndless)
        {
            Invoke("OnFloorComplete", delay);
        }
        else
        {
            Invoke("OnEndlessComplete", delay);
        }
    }

    private void SetDeferredAction(IGMAction action, ButtonResponse response)
    {
        mDeferredAction = action;
        mDeferredResponse = response;
    }

    /// <summary>
    /// Runs the completion that matches the stored response and clears it, so a second call without
    /// a new request only logs an error.
    /// </summary>
    public void CompleteMainMenuActions()
    {
        if (mDeferredAction != null)
        {
            if (mDeferredResponse == ButtonResponse.BR_Acknowledge)
            {
                mDeferredAction.CompleteActionOKResponse();
            }
            else if (mDeferredResponse == ButtonResponse.BR_Affirmative)
            {
                mDeferredAction.CompleteActionYesResponse();
            }
            else if (mDeferredResponse == ButtonResponse.BR_Negative)
            {
                mDeferredAction.CompleteActionNoResponse();
            }
            else
            {
                NTExtensions.LogErrorTime("Don't know enum Button Response: " + mDeferredAction.ToString());
            }
            mDeferredAction = null;
        }
        else
        {
            NTExtensions.LogErrorTime("We've been asked to CompleteMainMenuActions when the deferred action is unset. This is odd.");
        }
    }

    /// <summary>
    /// Collects the true conditions at this trigger point and keeps those with the smallest
    /// priority number. It picks one at random, marks it fired and shows its action unless
    /// suppressed. For example, priorities 2, 1 and 1 leave the two 1s, and Random.Range(0, 2)
    /// picks index 0 or 1. Returns true if an event was chosen, even a suppressed one. Saves on
    /// every call.
    /// </summary>
    private bool LookToTriggerEvent(IGMCondition.TriggerPoint currentTrigger, bool suppressEvent = false)
    {
        List<IGMEvent> possibleEvents = new List<IGMEvent>();
        int highestPriority = int.MaxValue;
        foreach (IGMEvent evt in allEvents)
        {
            if (currentTrigger == evt.daCondition.MyTriggerPoint && evt.daCondition.IsTrue())
            {
                highestPriority = System.Math.Min(evt.daCondition.EventPriority, highestPriority);
                possibleEvents.Add(evt);
            }
        }

        bool triggered = false;
        if (possibleEvents.Count > 0)
        {
            possibleEvents.RemoveAll(pe => pe.daCondition.EventPriority > highestPriority);

            int count = possibleEvents.Count;
            if (count < 1)
            {
                NTExtensions.LogErrorTime("THIS CAN NEVER HAPPEN");
            }

            IGMEvent chosenEvent;
            if (count == 1)
            {
                chosenEvent = possibleEvents[0];
            }
            else
            {
                chosenEvent = possibleEvents[Random.Range(0, possibleEvents.Count)];
            }

            chosenEvent.daCondition.OnFiring();
            if (!suppressEvent)
            {
                TriggerAction(chosenEvent.daAction);
            }
            triggered = true;
        }
        Save();
        return triggered;
    }

    /// <summary>
    /// Only works in play mode. actionAwaitingResponse is left unset, so pressing a button on this
    /// dialog completes nothing.
    /// </summary>
    public void DisplayPreviewValues()
    {
        if (Application.isPlaying)
        {
            InGameCharacter speaker = FindCharacter(preview.characterName);
            if (speaker != null)
            {
                TriggerTemplate(speaker, preview.buttons, preview.messageText);
            }
        }
        else
        {
            NTExtensions.LogWarningTime("Not allowing the firing of debug actions if the game isn't running.");
        }
    }

    /// <summary>
    /// Only the first chain with a matching trigger string runs. While a panel is open, its action
    /// waits for Update.
    /// </summary>
    public void TriggerChainAction(string chainTrigger)
    {
        foreach (IGMChainEvent chainEvent in allChainEvents)
        {
            if (chainTrigger == chainEvent.daTriggerPoint)
            {
                if (!isIGMPanelEnabled)
                {
                    TriggerAction(chainEvent.daAction);
                }
                else
                {
                    if (actionAwaitingTrigger != null)
                    {
                        NTExtensions.LogErrorTime("We have more than one action awaiting trigger");
                    }
                    actionAwaitingTrigger = chainEvent.daAction;
                }
                return;
            }
        }
        NTExtensions.LogErrorTime("There is no CHAIN with trigger \"" + chainTrigger + "\"");
    }

    /// <summary>
    /// Nothing is shown or recorded when the action is not valid to trigger or its character is
    /// unknown. A yes/no dialog is used when the player has a choice.
    /// </summary>
    private void TriggerAction(IGMAction actionToTrigger)
    {
        if (actionToTrigger.IsValidToTrigger())
        {
            InGameCharacter speaker = FindCharacter(actionToTrigger.CharacterID);
            if (speaker == null)
            {
                return;
            }
            MessageBox mbType = actionToTrigger.PlayerHasChoice ? MessageBox.MB_YESNO : MessageBox.MB_OK;
            TriggerTemplate(speaker, mbType, actionToTrigger.CopyText);

            if (actionAwaitingResponse != null)
            {
                NTExtensions.LogErrorTime("Expect that we aren't already awaiting response from an action");
            }
            actionAwaitingResponse = actionToTrigger;
        }
    }

    /// <summary>
    /// Child labels and the portrait are looked up by name, and any missing child is skipped. Title
    /// and message go through localization as keys, but button texts are set as given. The template
    /// is activated and its tweeners are played forward.
    /// </summary>
    private void TriggerTemplate(InGameCharacter speaker, MessageBox mbType, string messageLocKey)
    {
        if (okTemplate == null || choiceTemplate == null)
        {
            NTExtensions.LogErrorTime("We don't have any ok or choice templates for the IGM system to use in this scene.");
            return;
        }

        GameObject templateGO = mbType == MessageBox.MB_OK ? okTemplate.gameObject : choiceTemplate.gameObject;

        Transform titleTransform = templateGO.transform.FindChild("Label_TITLE");
        if (titleTransform != null)
        {
            UILabel titleLabel = titleTransform.GetComponent<UILabel>();
            titleLabel.text = Localization.instance.Get(speaker.displayNameLocKey);
            titleLabel.MarkAsChanged();
        }

        Transform messageTransform = templateGO.transform.FindChild("Label_MESSAGE");
        if (messageTransform != null)
        {
            UILabel messageLabel = messageTransform.GetComponent<UILabel>();
            messageLabel.text = Localization.instance.Get(messageLocKey);
            messageLabel.MarkAsChanged();
        }

        if (mbType == MessageBox.MB_OK)
        {
            SetupOKButton(templateGO, speaker.okButtonText);
        }
        else
        {
            SetupYesButton(templateGO, speaker.yesButtonText);
            SetupNoButton(templateGO, speaker.noButtonText);
        }

        Transform portraitTransform = templateGO.transform.FindChild("SPRITE_Portrait");
        if (portraitTransform != null)
        {
            UISprite portrait = portraitTransform.GetComponent<UISprite>();
            portrait.spriteName = speaker.portraitName;
            portrait.MarkAsChanged();
        }

        if (mbType == MessageBox.MB_OK)
        {
            timeStartedIGM = Time.realtimeSinceStartup;
        }

        NGUITools.SetActive(templateGO, true);
        UITweener[] tweeners = templateGO.GetComponents<UITweener>();
        foreach (UITweener tweener in tweeners)
        {
            tweener.Play(true);
        }
    }

    /// <summary>
    /// The awaiting action is cleared before it completes, so an action started from inside the
    /// completion is recorded and not wiped. During the start tutorial an OK press also sends time
    /// viewed and cumulative times to analytics.
    /// </summary>
    private void DealWithResponse(ButtonResponse response)
    {
        if (actionAwaitingResponse != null)
        {
            IGMAction action = actionAwaitingResponse;
            actionAwaitingResponse = null;

            if (response == ButtonResponse.BR_Acknowledge)
            {
                action.CompleteActionOKResponse();
                if (AnalyticsSubmitter.StartTutorialActive)
                {
                    float timeViewed = Time.realtimeSinceStartup - timeStartedIGM;
                    AnalyticsSubmitter.Instance.Submit(new IGMPopupAnalyticsEvent(
                        action.SwrveID,
                        new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                        new AnalyticsAttributes.TimeViewed(System.TimeSpan.FromSeconds(timeViewed)),
                        AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
                        AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
                        AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));
                    AnalyticsSubmitter.Instance.CheckTutorialComplete();
                }
            }
            else if (response == ButtonResponse.BR_Affirmative)
            {
                action.CompleteActionYesResponse();
            }
            else if (response == ButtonResponse.BR_Negative)
            {
                action.CompleteActionNoResponse();
            }
        }
    }

    private void SetupOKButton(GameObject templateGO, string okTerm)
    {
        SetupAButton(templateGO, "Button_OK", "Label_OK", okTerm, ButtonResponse.BR_Acknowledge);
    }

    private void SetupYesButton(GameObject templateGO, string yesTerm)
    {
        SetupAButton(templateGO, "Button_YES", "Label_YES", yesTerm, ButtonResponse.BR_Affirmative);
    }

    private void SetupNoButton(GameObject templateGO, string noTerm)
    {
        SetupAButton(templateGO, "Button_NO", "Label_NO", noTerm, ButtonResponse.BR_Negative);
    }

    /// <summary>
    /// The label is expected under the button once the button is found. An existing IGMButton is
    /// reused, or one is added, and its callback is set again on each call.
    /// </summary>
    private void SetupAButton(GameObject parentPanel, string buttonName, string labelName, string labelText, ButtonResponse response)
    {
        Transform buttonTransform = parentPanel.transform.FindChild(buttonName);
        if (buttonTransform != null)
        {
            Transform labelTransform = buttonTransform.Find(labelName);
            UILabel label = labelTransform.GetComponent<UILabel>();
            label.text = labelText;
            label.MarkAsChanged();

            IGMButton button = buttonTransform.GetComponent<IGMButton>();
            if (button == null)
            {
                button = buttonTransform.gameObject.AddComponent<IGMButton>();
            }
            button.SetOnClickCallback(new IGMButton.CallbackOnClick(DealWithResponse), response);
        }
    }

    /// <summary>
    /// Compares lower-cased names, so "Mentor" finds "mentor". The first match wins; with no match
    /// it logs an error and returns null.
    /// </summary>
    private InGameCharacter FindCharacter(string uniqueName)
    {
        foreach (InGameCharacter character in allInGameCharacters)
        {
            if (character.uniqueName.ToLower() == uniqueName.ToLower())
            {
                return character;
            }
        }
        NTExtensions.LogErrorTime("The In Game Messaging Manager does know of any character called " + uniqueName);
        return null;
    }

    /// <summary>
    /// Saves an empty string, which Load reads as a single entry and so skips.
    /// </summary>
    public void ClearSaveData()
    {
        PlayerPrefs.SetString("IGM_SaveStr", string.Empty);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Builds "Version:4" followed by one '~' separated entry for each fire-once event, then writes
    /// it to PlayerPrefs.
    /// </summary>
    private void Save()
    {
        string saveStr = "Version:4";
        foreach (IGMEvent evt in allEvents)
        {
            string eventStr;
            if (evt.IsSaved(out eventStr))
            {
                saveStr = saveStr + "~" + eventStr;
            }
        }
        PlayerPrefs.SetString("IGM_SaveStr", saveStr);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// An empty or headerless string gives one entry and loads nothing. Versions 1 to 3 are
    /// overwritten with the current state, so their fired history is lost. Any other unknown header
    /// is left as it is.
    /// </summary>
    private void Load()
    {
        string loadStr = PlayerPrefs.GetString("IGM_SaveStr");
        string[] entries = loadStr.Split(new char[] { '~' });
        bool needsResave = false;

        if (entries.Length > 1)
        {
            if (entries[0] == "Version:1" || entries[0] == "Version:2" || entries[0] == "Version:3")
            {
                NTExtensions.LogWarningTime("In Game Messaging string save as moved onto a new version. IGM is going to reset, events which have fired before may fire again");
                Save();
                return;
            }
            if (entries[0] != "Version:4")
            {
                NTExtensions.LogErrorTime("In Game Messaging string save is weird in some way so we're not going to load it.");
                return;
            }

            // Each saved entry is tried against every event, and IsLoaded applies state as soon as
            // it matches. A second match therefore also loads state, and is logged.
            for (int i = 1; i < entries.Length; i++)
            {
                string entry = entries[i];
                bool matched = false;
                foreach (IGMEvent evt in allEvents)
                {
                    bool wasMatched = matched;
                    bool isLoaded = evt.IsLoaded(entry);
                    if (isLoaded)
                    {
                        if (!wasMatched)
                        {
                            matched = isLoaded;
                        }
                        else
                        {
                            NTExtensions.LogErrorTime("The Loaded Event \"" + entry + "\" has been matched to more than one event");
                        }
                    }
                }
                // An entry with no match is dropped by the resave below.
                if (!matched)
                {
                    NTExtensions.LogErrorTime("The Loaded Event \"" + entry + "\" has not been matched by any event. This event will be lost on next save");
                    needsResave = true;
                }
            }
        }

        if (needsResave)
        {
            Save();
        }
    }
}
