/*
 * Builds and refreshes a scrolling shop grid for the weapon group that the mediator marks as
 * active. The grid has one row per non-hidden weapon level (the base weapon, then each upgrade)
 * plus an optional bundle row. Update polls the mediator every frame and rebuilds when the group
 * changes, when the cached data was cleared on disable, or when a level is prompted; it also
 * reports the centred row's index back to the mediator. A rebuild destroys the old rows and
 * rebuilds a ResourceSrc from the CustomisationMgr data. It then creates a row per visible item
 * with a sequential index wired into its buttons and requests weapon models, which WeaponLoaded
 * attaches to the rows. Finally it positions the panel and fills prices and stats, which work by
 * child index, so child order must match the item indexes given to the mediator.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class FrontendWeaponsItemPopulator : MonoBehaviour
{
    /// <summary>
    /// Central coordinator for the weapons screen; it supplies the active item group, per-index
    /// interaction status, prices, ammo data and model loading, and receives the centred item
    /// index.
    /// </summary>
    private FrontendWeaponsMediator myMediator;
    /// <summary>
    /// Persistent player data, used by RegenerateStats for per-level damage, cooldown and target
    /// counts.
    /// </summary>
    private CustomisationPlayer myPlayer;
    /// <summary>
    /// Both layout components are read from this same GameObject in Start; Reposition and Recenter
    /// are called on them after each rebuild.
    /// </summary>
    private UIGrid myGrid;
    private UICenterOnChild myCenterOnChild;

    /// <summary>
    /// Instantiated once per visible item; rows must contain a "Panel_Weapon" child holding the
    /// named buttons and labels looked up during rebuild and refresh.
    /// </summary>
    public GameObject itemRowPrefab;
    /// <summary>
    /// Assigned as the redirect target of every row's Button_Customise.
    /// </summary>
    public GameObject weaponViewerSwitch;

    //this just defines what we will produce
    private class ResourceSrc
    {
        /// <summary>
        /// Items in build order: levels 0..n of the weapon, then at most one bundle; hidden items
        /// stay in the list but get no row.
        /// </summary>
        public List<SingleItem> items = new List<SingleItem>();
        
        public ResourceSrc()
        {

        }

        public void AddWeaponElement(string weaponName, int weaponLevel, string localisationKey, string iconName, CustomisationMgr.WeaponStats stats, int maxFirepower, CustomisationMgr.WeaponFrontendTransform frontendTransform, bool hiddenInShop)
        {
            // Weapon elements pass -1 extra ammo; their non-negative level is what later makes
            // RegenerateTheGrid load a model for the row.
            items.Add(new SingleItem(weaponName, weaponLevel, localisationKey, iconName, FrontendWeaponsRow.ResourceType.Weapon, stats, -1, maxFirepower, frontendTransform, hiddenInShop));
        }

        public void AddAmmoElement(string weaponName, string localisationKey, string iconName, int extraAmmo)
        {
            // The "Name" suffix is appended only for ammo keys, so a key "X" is localised through
            // "XName"; level -1 marks the element as having no model.
            items.Add(new SingleItem(weaponName, -1, localisationKey + "Name", iconName, FrontendWeaponsRow.ResourceType.Ammo, null, extraAmmo, -1, null, false));
        }

        public void AddBundleElement(string weaponName, string localisationKey, string iconName)
        {
            // Level -1 here too, so bundle rows get no loaded weapon model.
            items.Add(new SingleItem(weaponName, -1, localisationKey, iconName, FrontendWeaponsRow.ResourceType.Bundle, null, -1, -1, null, false));
        }
        
        /// <summary>
        /// The result equals the number of rows RegenerateTheGrid creates, because both skip
        /// exactly the hidden items; it is therefore the count used for scroll positioning.
        /// </summary>
        public int GetItemCount()
        {
            // Only count non-hidden items
            int count = 0;
            foreach (SingleItem item in items)
            {
                if (!item.GetHiddenInShop())
                {
                    count++;
                }
            }
            return count;
        }

        //single item
        public class SingleItem
        {
            /// <summary>
            /// Immutable description of one shop row; ammo and bundle items carry null stats and
            /// transform, so only weapon items may use the stat getters.
            /// </summary>
            string myLocalisationKey;
            string myIconName;
            FrontendWeaponsRow.ResourceType myResType;
            CustomisationMgr.WeaponStats myStats;
            /// <summary>
            /// -1 unless this is an ammo element.
            /// </summary>
            int myExtraAmmo;
            /// <summary>
            /// Shared upper bound for the weapon family, taken from the weapon type's maxStats,
            /// used to normalise damage.
            /// </summary>
            int myMaxFirepower;

            string myWeaponName;
            /// <summary>
            /// 0 for the base weapon, 1..n for upgrades in order, -1 for ammo and bundle items.
            /// </summary>
            int myWeaponLevel;
            CustomisationMgr.WeaponFrontendTransform myFrontendTransform;
            bool myHiddenInShop;


            public SingleItem(string weaponName, int weaponLevel, string localisationKey, string iconName, FrontendWeaponsRow.ResourceType resType, CustomisationMgr.WeaponStats stats, int extraAmmo, int maxFirepower, CustomisationMgr.WeaponFrontendTransform frontendTransform, bool hiddenInShop)
            {
                myWeaponName = weaponName;
                myLocalisationKey = localisationKey;
                myIconName = iconName;
                myResType = resType;
                myStats = stats;
                myExtraAmmo = extraAmmo;
                myMaxFirepower = maxFirepower;
                myWeaponLevel = weaponLevel;
                myFrontendTransform = frontendTransform;
                myHiddenInShop = hiddenInShop;
            }

            public FrontendWeaponsRow.ResourceType GetResourceType()
            {
                return myResType;                
            }

            public string GetWeaponName()
            {
                return myWeaponName;
            }
            
            public int GetWeaponLevel()
            {
                return myWeaponLevel;
            }

            public int GetDamageAmount()
            {
                return myStats.firePower;
            }

            public float GetDamageProportion()
            {
                // Scales this level's fire power against the family maximum, e.g. firePower 30
                // with maxFirepower 120 gives 0.25; the float casts keep integer division from
                // truncating the result to 0.
                return (float)myStats.firePower / (float)myMaxFirepower;
            }

            public string GetLocalisationKey()
            {
                return myLocalisationKey;
            }

            public string GetDisplayName()
            {
                // Resolved on each call, so the text follows the current localisation.
                return Localization.instance.Get(myLocalisationKey);
            }

            public string GetSpriteName()
            {
                return myIconName;
            }

            public int GetCooldownAmount()
            {
                return myStats.cooldownSeconds;
            }

            public int GetTargetCount()
            {
                return myStats.tagCount;
            }

            public int GetExtraAmmo()
            {
                return myExtraAmmo;
            }

            public CustomisationMgr.WeaponFrontendTransform GetFrontendWeaponTransform()
            {
                return myFrontendTransform;
            }

            public bool GetHiddenInShop()
            {
                return myHiddenInShop;
            }
        }
    };
    
    /// <summary>
    /// True only when the mediator has an active group, it is non-empty, and it is the group the
    /// grid was last built for.
    /// </summary>
    public bool IsGridPopulated
    {
        get
        {
            string activeItemGroup;
            if (myMediator.GetActiveItemGroup(out activeItemGroup))
            {
                // currentWeapon is set in Update just before a rebuild, so this becomes true from
                // that frame onward.
                return activeItemGroup != string.Empty && currentWeapon == activeItemGroup;
            }

            return false;
        }
    }

    /// <summary>
    /// Null means there is no built data: before the first build, after OnDisable, or when the
    /// weapon lookup failed; Update treats null as a reason to rebuild.
    /// </summary>
    private ResourceSrc resourceSrc = null;

    /// <summary>
    /// Tag of the weapon group the grid was last built for; compared with the mediator's active
    /// group to detect changes.
    /// </summary>
    private string currentWeapon = string.Empty;
    /// <summary>
    /// One entry per row that requested a model in the current build; cleared at each rebuild and
    /// searched by name when a load completes.
    /// </summary>
    private List<FrontendLoadedWeaponPositioner> loadedWeaponPositioners = new List<FrontendLoadedWeaponPositioner>();

    /// <summary>
    /// Visible-item index the panel scrolls to after a rebuild; chosen in Update just before
    /// RegenerateTheGrid.
    /// </summary>
    public int highlightedIndex;
    /// <summary>
    /// Set in Start so the first build of the equipped weapon's group highlights the equipped
    /// level; it is cleared once a prompted level or the equipped level has been used.
    /// </summary>
    public bool isInitialRegenerate = false;


    /// <summary>
    /// Refreshes prices and stats on the existing rows without rebuilding them or reloading models.
    /// </summary>
    public void OnPriceStatusChange()
    {
        RegeneratePrices();
        RegenerateStats();
    }

    // Use this for initialization
    void Start ()
    {
        // Registering here lets the mediator reach this populator; myMediator stays null until
        // Start, which OnEnable relies on.
        myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
        myMediator.Register(this);

        myGrid = GetComponent<UIGrid>();
        if (myGrid == null)
        {
            NTExtensions.LogErrorTime("The Item Populator should be on a UI Grid");
        }

        myCenterOnChild = GetComponent<UICenterOnChild>();
        if (myCenterOnChild == null)
        {
            NTExtensions.LogErrorTime("The Item Populator should have on a Center on Child");
        }

        myPlayer = CustomisationPlayer.GetPersistentInstance();

        // Consumed by the first Update that rebuilds the grid for the equipped weapon's group.
        isInitialRegenerate = true;
    }

    // Update is called once per frame
    void Update ()
    {
        string activeItemGroup;
        // GetActiveItemGroup returning false leaves the grid untouched this frame.
        if (myMediator.GetActiveItemGroup(out activeItemGroup))
        {
            //I want to neutralise the grid if we are choosing anything but a weapon and
            //make sure the one currently cached is gone.
            if (activeItemGroup != string.Empty && (activeItemGroup != currentWeapon || resourceSrc == null || myMediator.promptedItemLevel != -1))
            {
                // Captured before currentWeapon is overwritten; it decides whether equipped custom
                // parts are unloaded during the rebuild.
                bool weaponChanged = currentWeapon != activeItemGroup;

                currentWeapon = activeItemGroup;

                // A prompted level wins over everything and is reset to -1 here, so it applies to
                // one rebuild only.
                if (myMediator.promptedItemLevel != -1)
                {
                    highlightedIndex = myMediator.promptedItemLevel;
                    myMediator.promptedItemLevel = -1;

                    isInitialRegenerate = false;
                }
                else if (isInitialRegenerate && currentWeapon == CustomisationPlayer.GetPersistentInstance().GetEquippedWeaponTag())
                {
                    // The config level appears to be one-based, given the subtraction: an equipped
                    // level of 3 highlights visible index 2, the third row.
                    highlightedIndex = (CustomisationPlayer.GetPersistentInstance().GetEquippedWeaponConfigLevel() - 1);

                    isInitialRegenerate = false;
                }
                else
                {
                    // Any other rebuild, such as switching groups after the first build, starts at
                    // the first row.
                    highlightedIndex = 0;
                }

                // Because a rebuild also runs when resourceSrc is null, a group whose lookup fails
                // is retried, and logged, on every frame.
                RegenerateTheGrid(weaponChanged);
            }
        }

        if (resourceSrc != null)
        {
            //receive news about the item we've slid onto
            var newCenterElem = FrontendUtils.GetCenteredElementTag<FrontendWeaponsRow>(gameObject);

            if (newCenterElem != null)
            {
                // Sent every frame while data exists, so the mediator tracks the row the user has
                // dragged or snapped to.
                myMediator.UpdateCenterSelectionItem(newCenterElem.GetItemIndex());
            }
        }

    }

    void OnDisable()
    {
        // Forces the next Update after re-enabling to rebuild, even for an unchanged group;
        // weaponChanged is then false, so custom parts are not unloaded.
        resourceSrc = null;
    }

    void OnEnable()
    {
        if (myMediator != null)
        {
            // Skipped on the first enable, which happens before Start has set myMediator.
            myMediator.DestroyPedastalObject();
        }
    }

    /// <summary>
    /// Raised at the end of each rebuild that found its weapon data, after prices and stats are
    /// filled.
    /// </summary>
    public delegate void OnGridPopulated();
    public OnGridPopulated gridPopulated;

    /// <summary>
    /// reloadWeapon is true only when the active group changed; in that case custom elements for
    /// the previously loaded weapons are unloaded.
    /// </summary>
    void RegenerateTheGrid(bool reloadWeapon)
    {
        //clean old resources
        while (transform.GetChildCount() > 0)
        {
            // Unparenting before Destroy matters because Destroy only takes effect at the end of
            // the frame; without it the child count would never drop and this loop would not end,
            // and stale rows would be counted by RegeneratePrices and RegenerateStats.
            var sadChild = transform.GetChild(0).gameObject;
            sadChild.transform.parent = null;
            
            Destroy(sadChild);
        }

        // Built fresh from the current weapon group; on failure the old rows are already gone and
        // the grid stays empty.
        resourceSrc = GetResourceSource();
        if (resourceSrc == null)
        {
            //nothing to populate
            return;
        }


        //ensure the draggable panel is reset to correct poition after we've reduced its
        //contents
        UIDraggablePanel draggablePanel = transform.parent.GetComponent<UIDraggablePanel>();
        // Reset after the contents shrank so the panel is not left scrolled past its new bounds;
        // it is reset again once the final position is set below.
        draggablePanel.ResetPosition();

        //get rid of already loaded weaponry
        CleanupLoadedWeapon(reloadWeapon);

        //create the new child and initialize it
        var itemIndex = -1; // -1 to account for the automatic ++ in the foreach below
        // itemIndex counts only visible items, so it matches the row's child position; e.g. with
        // levels 0 to 3 and level 1 hidden, rows get indexes 0, 1, 2 for levels 0, 2, 3.
        foreach(var iter in resourceSrc.items)
        {
            // Skip hidden items
            if (iter.GetHiddenInShop())
            {
                continue;
            }

            itemIndex++;

            // NGUITools.AddChild parents the new row under this grid, so the row's child order
            // follows itemIndex.
            GameObject newGameObject = NGUITools.AddChild(gameObject, itemRowPrefab);

            Transform childTransform = newGameObject.transform;
            // The prefab's own scale is reapplied to the new row.
            childTransform.localScale = itemRowPrefab.transform.localScale;

            FrontendWeaponsRow newWeaponsRow = newGameObject.GetComponent<FrontendWeaponsRow>();
            // The row keeps its name, type, level and index; RegenerateStats and RegeneratePrices
            // later read these back from the component.
            newWeaponsRow.Set(iter.GetWeaponName(), iter.GetResourceType(), iter.GetWeaponLevel(), itemIndex);

            UIDragPanelContents[] newContents = childTransform.GetComponentsInChildren<UIDragPanelContents>();
            foreach (UIDragPanelContents iterContents in newContents)
            {
                // Every drag-contents component in the row is pointed at this panel, so dragging
                // anywhere on a row scrolls the whole list.
                iterContents.draggablePanel = draggablePanel;
            }

            Transform panelWeaponTransform = childTransform.FindChild("Panel_Weapon");
            // Only weapon items have a level of 0 or more; ammo and bundle rows skip model
            // loading.
            if (iter.GetWeaponLevel() >= 0)
            {
                loadedWeaponPositioners.Add(new FrontendLoadedWeaponPositioner(
                    panelWeaponTransform != null ? panelWeaponTransform : childTransform,
                    myMediator.GetActiveItemPrefabName(itemIndex),
                    iter.GetFrontendWeaponTransform()));
                // The positioner is added before the load is requested, so WeaponLoaded can find
                // it by name even if the callback runs during this call.
                myMediator.LoadInWeapon(itemIndex, WeaponLoaded);
            }

            {
                // Each button block below looks up a named child of Panel_Weapon and gives it this
                // row's index, so its actions target the right item; a missing child only logs an
                // error.
                Transform nextChild = panelWeaponTransform.FindChild("Button_Equip");
                if (nextChild != null)
                {
                    FrontendWeaponsEquipButton weaponsButtonEquip = nextChild.GetComponent<FrontendWeaponsEquipButton>();
                    if (weaponsButtonEquip != null)
                    {
                        weaponsButtonEquip.itemIndex = itemIndex;
                    }
                    else
                    {
                        NTExtensions.LogErrorTime("Button_Equip is missing component with FrontendWeaponsEquipButton");
                    }
                }
                else
                {
                    NTExtensions.LogErrorTime("Prefab:" + newGameObject.name + " is missing child called \"Button_Equip\"");
                }
            }

            {
                Transform nextChild = panelWeaponTransform.FindChild("Button_Customise");
                if (nextChild != null)
                {
                    FrontendArbitaryButtonRedirect customiseRedirectButton = nextChild.GetComponent<FrontendArbitaryButtonRedirect>();
                    // Pressing Customise switches to the weapon viewer object, while the view
                    // button records which item to show.
                    customiseRedirectButton.redirectTarget = weaponViewerSwitch;

                    FrontendWeaponsViewButton weaponsViewButton = nextChild.GetComponent<FrontendWeaponsViewButton>();
                    if (weaponsViewButton != null)
                    {
                        weaponsViewButton.itemIndex = itemIndex;
                    }
                    else
                    {
                        NTExtensions.LogErrorTime("Button_Customise is missing component FrontendWeaponsViewButton");
                    }
                }
                else
                {
                    NTExtensions.LogErrorTime("Missing View Customisation Button called:\"Button_Customise\"");
                }
            }

            {
                Transform nextChild = panelWeaponTransform.FindChild("Button_Purchase_Coin");
                if (nextChild != null)
                {
                    FrontendWeaponsPurchaseButton weaponPurchaseButton = nextChild.GetComponent<FrontendWeaponsPurchaseButton>();
                    // Coin and gold purchase buttons both carry the same index; which one shows,
                    // and at what price, is set later in RegeneratePrices.
                    weaponPurchaseButton.SetItemIndex(itemIndex);
                }
                else
                {
                    NTExtensions.LogErrorTime("Missing Purchase Button called:\"Button_Purchase_Coin\"");
                }
            }

            {
                Transform nextChild = panelWeaponTransform.FindChild("Button_Purchase_Gold");
                if (nextChild != null)
                {
                    FrontendWeaponsPurchaseButton weaponPurchaseButton = nextChild.GetComponent<FrontendWeaponsPurchaseButton>();
                    weaponPurchaseButton.SetItemIndex(itemIndex);
                }
                else
                {
                    NTExtensions.LogErrorTime("Missing Purchase Button called:\"Button_Purchase_Gold\"");
                }
            }

            {
                FrontendUtils.SetLabel(panelWeaponTransform, "Label_TITLE", iter.GetDisplayName());
            }

        }

        //move the picture to the position we want it to show
        if (resourceSrc.GetItemCount() > 1)
        {
            // Maps the highlighted index to a 0..1 horizontal scroll fraction; with 4 visible
            // items and highlightedIndex 2 it gives 2 * (1/3) ≈ 0.667.
            var draggablePanelPosX = highlightedIndex * (1.0f / (resourceSrc.GetItemCount() - 1));
            draggablePanel.relativePositionOnReset = new Vector2(draggablePanelPosX, 0.0f);
        }

        // Layout first, then the reset applies the new relative position, and Recenter snaps to
        // the nearest row so the centred-item report in Update is correct.
        myGrid.Reposition();
        draggablePanel.ResetPosition();
        myCenterOnChild.Recenter(true);

        // Filled after the rows exist because both methods walk the grid's current children by
        // index.
        RegeneratePrices();
        RegenerateStats();

        if (gridPopulated != null)
        {
            gridPopulated();
        }
    }

    /// <summary>
    /// Callback from the mediator's LoadInWeapon; the name is matched against the prefab names
    /// stored when the rows were built.
    /// </summary>
    void WeaponLoaded(string weaponName, bool succeded)
    {
        // FindIndex takes the first matching positioner; a name with no match, such as a load
        // finishing after a rebuild cleared the list, is ignored.
        int indexFound = loadedWeaponPositioners.FindIndex(x => string.Equals(x.weaponName, weaponName));
        if (indexFound >= 0)
        {
            // The model is parented under the row's Panel_Weapon when present, otherwise under the
            // row itself, as chosen in RegenerateTheGrid.
            GameObject newChild = NGUITools.AddChild(loadedWeaponPositioners[indexFound].weaponRow.gameObject);
            newChild.name = weaponName;

            float weaponScale = loadedWeaponPositioners[indexFound].weaponTransform.MenuScale;
            // Uniform scale and offset come from the item's frontend transform, so each level can
            // be framed differently in the menu.
            newChild.transform.localScale = new Vector3(weaponScale, weaponScale, weaponScale);

            newChild.transform.localPosition = loadedWeaponPositioners[indexFound].weaponTransform.MenuOffset;
            // A fixed 90 degree turn about the vertical axis orients every model for the row view.
            newChild.transform.localRotation = Quaternion.AngleAxis(90.0f, Vector3.up);

            // Applies stored customisations for this weapon name to the newly created object
            // before it is shown.
            CustomWeaponManager.Instance.ApplyChangesTo(newChild, weaponName);

            NGUITools.SetActive(newChild, true);
        }
    }

    void CleanupLoadedWeapon(bool reloadWeapon)
    {
        // When only the prompted level or a re-enable triggered the rebuild, loaded custom
        // elements are kept.
        if (reloadWeapon)
        {
            //clean weapons attached to the gun only if we changed the weapon
            foreach (FrontendLoadedWeaponPositioner iter in loadedWeaponPositioners)
            {
                CustomWeaponManager.Instance.UnloadAllElementFor(iter.weaponName);
            }
        }

        //get rid of weapon locators
        loadedWeaponPositioners.Clear();
    }

    /// <summary>
    /// Walks children by position and treats the position as the mediator's item index, which holds
    /// because rows are created in itemIndex order and old rows are detached first.
    /// </summary>
    void RegeneratePrices()
    {
        int items = transform.GetChildCount();
        for (int childIndex = 0; childIndex < items; ++childIndex)
        {
            int coinsAmount, goldAmount, starAmount;
            FrontendWeaponsMediator.InteractionStatus status = myMediator.GetInteractionStatus(childIndex, out coinsAmount, out goldAmount, out starAmount);

            Transform childTransform = transform.GetChild(childIndex);
            FrontendWeaponsRow weapRow = childTransform.gameObject.GetComponent<FrontendWeaponsRow>();

            Transform panelWeaponTransform = childTransform.FindChild("Panel_Weapon");
            Transform purchaseCoinButton = panelWeaponTransform.FindChild("Button_Purchase_Coin");
            Transform purchaseGoldButton = panelWeaponTransform.FindChild("Button_Purchase_Gold");
            Transform labelOrGoldButton = panelWeaponTransform.FindChild("Label_OR");

            Transform viewCustomisation = panelWeaponTransform.FindChild("Button_Customise");

            // Both purchasable states get price buttons set up from the mediator's coin, gold and
            // star amounts.
            if (status == FrontendWeaponsMediator.InteractionStatus.Buyable || status == FrontendWeaponsMediator.InteractionStatus.Unlockable)
            {
                FrontendUtils.SetupUpPricePurchaseButtons(purchaseCoinButton, coinsAmount, purchaseGoldButton, goldAmount, weapRow.starUnlockPanel.transform, starAmount, labelOrGoldButton);

                // if part of the active gun has just been unlocked, play an animation to show this
                if (childIndex == 0 && myMediator.ShouldPlayStarAnimation(starAmount))
                {
                    myMediator.PlayStarAnimation(childIndex);
                    myMediator.SetLastAnimatedStars(starAmount);
                }
            }
            else if (status == FrontendWeaponsMediator.InteractionStatus.InsufficientStars)
            {
                // Not enough stars: both purchase buttons are disabled but stay visible with
                // prices, and the star unlock panel is shown.
                purchaseCoinButton.gameObject.GetComponent<UIButton>().isEnabled = false;
                purchaseGoldButton.gameObject.GetComponent<UIButton>().isEnabled = false;
                NGUITools.SetActive(weapRow.starUnlockPanel, true);

                FrontendUtils.SetupUpPricePurchaseButtons(purchaseCoinButton, coinsAmount, purchaseGoldButton, goldAmount, weapRow.starUnlockPanel.transform, starAmount, labelOrGoldButton);
            }
            else
            {
                // Any other state, such as owned, locked or sold out, hides the purchase buttons
                // and the "or" label.
                NGUITools.SetActive(purchaseCoinButton.gameObject, false);
                NGUITools.SetActive(purchaseGoldButton.gameObject, false);
                NGUITools.SetActive(labelOrGoldButton.gameObject, false);
            }

            Transform purchaseEquip = panelWeaponTransform.FindChild("Button_Equip");
            // Equip is visible only for the Equippable state, so an equipped row shows no equip
            // button.
            NGUITools.SetActive(purchaseEquip.gameObject, status == FrontendWeaponsMediator.InteractionStatus.Equippable);

            Transform priceAreaTransform = childTransform.FindChild("PriceArea");

            // PriceArea is optional; when present, exactly the sprite matching the status is
            // shown.
            if (priceAreaTransform != null)
            {
                Transform equippedTransform = priceAreaTransform.FindChild("Sprite_EQUIPPED");
                NGUITools.SetActive(equippedTransform.gameObject, status == FrontendWeaponsMediator.InteractionStatus.Equipped);
                Transform soldoutTransform = priceAreaTransform.FindChild("Sprite_SOLDOUT");
                NGUITools.SetActive(soldoutTransform.gameObject, status == FrontendWeaponsMediator.InteractionStatus.Soldout);
                Transform lockedTransform = priceAreaTransform.FindChild("Sprite_LOCKED");
                NGUITools.SetActive(lockedTransform.gameObject, status == FrontendWeaponsMediator.InteractionStatus.Locked);
            }

            // set up discount prompt
            Transform discountPromptTransform = panelWeaponTransform.FindChild("DISCOUNTED");
            if (discountPromptTransform != null)
            {
                int displayValue;
                int offerTimeLeft;
                if (myMediator.IsDiscounted(childIndex, out displayValue, out offerTimeLeft))
                {
                    NGUITools.SetActive(discountPromptTransform.gameObject, true);

                    Transform labelTransform = discountPromptTransform.FindChild("Label");
                    // A non-zero display value wins, otherwise the offer time is shown; e.g. a
                    // value of 25 produces "25%\n OFF!".
                    int valueToDisplay = displayValue != 0 ? displayValue : offerTimeLeft;

                    if (labelTransform != null)
                    {
                        UILabel salePromptLabel = labelTransform.gameObject.GetComponent<UILabel>();
                        salePromptLabel.text = valueToDisplay.ToString() + "%\n OFF!";
                        // MarkAsChanged makes NGUI rebuild the label with the new text.
                        salePromptLabel.MarkAsChanged();
                    }
                }
                else
                {
                    NGUITools.SetActive(discountPromptTransform.gameObject, false);
                }
            }

            bool isEquipped = status == FrontendWeaponsMediator.InteractionStatus.Equipped;
            // The customise button is shown only on the equipped row, and its label is localised
            // again on every refresh.
            NGUITools.SetActive(viewCustomisation.gameObject, isEquipped);
            FrontendUtils.SetLabel(viewCustomisation, "Label", Localization.instance.Get("Customize"));
        }
    }

    /// <summary>
    /// Like RegeneratePrices, it relies on child position equalling the mediator item index.
    /// </summary>
    void RegenerateStats()
    {
        //iterate on all grid children and see if they have a loaded weapon
        int items = transform.GetChildCount();
        for(int childIndex = 0; childIndex < items; ++childIndex)
        {
            Transform childTransform = transform.GetChild(childIndex);

            Transform panelWeaponTransform = childTransform.FindChild("Panel_Weapon");
            FrontendWeaponsRow weapRow = childTransform.GetComponent<FrontendWeaponsRow>();

            Transform statsPanelTransform = panelWeaponTransform.FindChild("Stats");
            if (statsPanelTransform != null)
            {
                Transform damageBarTransform = statsPanelTransform.FindChild("2_DamageBar");
                if (damageBarTransform != null)
                {
                    // Non-weapon rows hide the damage, cooldown and target bars instead of showing
                    // values; the numbers come from the player data for this name and level, not
                    // from the row's SingleItem stats.
                    if (weapRow.GetResourceType() == FrontendWeaponsRow.ResourceType.Weapon)
                    {
                        FrontendUtils.SetLabel(damageBarTransform, "Label_DAMAGE_AMOUNT", myPlayer.GetWeaponDamage(weapRow.GetWeaponName(), weapRow.GetWeaponLevel()).ToString());
                    }
                    else
                    {
                        NGUITools.SetActive(damageBarTransform.gameObject, false);
                    }
                }
                else
                {
                    NTExtensions.LogErrorTime("Prefab:" + childTransform.name + " child " + statsPanelTransform.name + " doesn't have child called \"2_DamageBar\"");
                }

                Transform cooldownBarTransform = statsPanelTransform.FindChild("3_Cooldown");
                if (cooldownBarTransform != null)
                {
                    if (weapRow.GetResourceType() == FrontendWeaponsRow.ResourceType.Weapon)
                    {
                        FrontendUtils.SetLabel(cooldownBarTransform, "Label_COOLDOWN_AMOUNT", myPlayer.GetCooldownAmount(weapRow.GetWeaponName(), weapRow.GetWeaponLevel()).ToString());
                    }
                    else
                    {
                        NGUITools.SetActive(cooldownBarTransform.gameObject, false);
                    }
                }
                else
                {
                    NTExtensions.LogErrorTime("Prefab:" + childTransform.name + " child " + statsPanelTransform.name + " doesn't have child called \"3_Cooldown\"");
                }

                Transform targetBarTransform = statsPanelTransform.FindChild("4_TargetBar");
                if (targetBarTransform != null)
                {
                    if (weapRow.GetResourceType() == FrontendWeaponsRow.ResourceType.Weapon)
                    {
                        FrontendUtils.SetLabel(targetBarTransform, "Label_TARGET_COUNT", myPlayer.GetTargetCount(weapRow.GetWeaponName(), weapRow.GetWeaponLevel()).ToString());
                    }
                    else
                    {
                        NGUITools.SetActive(targetBarTransform.gameObject, false);
                    }
                }
                else
                {
                    NTExtensions.LogErrorTime("Prefab:" + childTransform.name + " child " + statsPanelTransform.name + " doesn't have child called \"4_TargetBar\"");
                }

                {
                    Transform ammoClipBarTransform = statsPanelTransform.FindChild("4_AmmoClipBar");
                    if (ammoClipBarTransform != null)
                    {
                        int unused, unused1, unused2;
                        // Status is queried again here for the owned check; the price outputs are
                        // discarded.
                        FrontendWeaponsMediator.InteractionStatus weaponDataStatus = myMediator.GetInteractionStatus(childIndex, out unused, out unused1, out unused2);
                        int ammoAmount = 0;
                        // Owned weapons, whether Equippable or Equipped, show the saved ammo;
                        // others show the weapon's starting ammo for this index.
                        if (weaponDataStatus == FrontendWeaponsMediator.InteractionStatus.Equippable ||
                            weaponDataStatus == FrontendWeaponsMediator.InteractionStatus.Equipped)
                        {
                            // Use the ammo that we have saved in our player prefs for this weapon
                            ammoAmount = myMediator.GetWeaponAmmo(weapRow.GetWeaponName(), childIndex);
                        }
                        else
                        {
                            // Not equipped, just use the initial ammo for the weapon
                            ammoAmount = myMediator.GetInitialWeaponAmmo(weapRow.GetWeaponName(), childIndex);
                        }
                        int ammoMaxClip = myMediator.GetAmmoMaxClip(weapRow.GetWeaponName(), childIndex);

                        // The ammo bar is only filled for weapon rows; for other rows it is left
                        // as it is.
                        if (weapRow.GetResourceType() == FrontendWeaponsRow.ResourceType.Weapon)
                        {
                            // Show/hide the 'buy more' button depending on if we can update the ammo
                            {
                                Transform buttonPurchaseAmmoTransform = ammoClipBarTransform.FindChild("Button_Purchase_AMMO");
                                Transform labelAmmoTransform = ammoClipBarTransform.FindChild("Label_AMMO");
                                if (buttonPurchaseAmmoTransform != null)
                                {
                                    // The buy-ammo button replaces the ammo label only for an
                                    // owned weapon whose ammo is below the clip maximum.
                                    if ((weaponDataStatus == FrontendWeaponsMediator.InteractionStatus.Equippable ||
                                         weaponDataStatus == FrontendWeaponsMediator.InteractionStatus.Equipped) &&
                                         ammoAmount < ammoMaxClip)
                                    {
                                        // The weapon is equipped and the ammo is not at the maximum, show the 'buy more' button
                                        int coinsAmount, goldAmount, starAmount;
                                        string itemName;
                                        myMediator.GetAmmoPrice(childIndex, out coinsAmount, out goldAmount, out starAmount, out itemName);
                                        // A coin price above 0 selects the coin display; otherwise
                                        // the gold amount is shown, and the same flag goes to the
                                        // button so it charges the shown currency.
                                        bool coinPriceIsNotZero = coinsAmount > 0;

                                        {
                                            // Update the content of the button to be the correct price and currency
                                            Transform labelPurchaseAmmoTransform = buttonPurchaseAmmoTransform.FindChild("Label_PurchaseAmmo");
                                            UILabel uiLabel = labelPurchaseAmmoTransform.gameObject.GetComponent<UILabel>();
                                            // Bracketed hex codes are NGUI colour tags closed by
                                            // [-]; "{0:n0}" adds digit grouping, e.g. 1500 becomes
                                            // "1,500" under a comma-grouping culture.
                                            uiLabel.text = Localization.instance.Get("Buy") + "\n" + ( coinPriceIsNotZero ? "[FFFFFF]{[-][D8D4D5]" + string.Format("{0:n0}", coinsAmount) + "[-]":
                                                                                "[FFFFFF]^[-][FBC321]" + string.Format("{0:n0}", goldAmount) + "[-]" );                                            
                                        }

                                        FrontendAmmoPurchaseButton ammoPurchaseButton = buttonPurchaseAmmoTransform.gameObject.GetComponent<FrontendAmmoPurchaseButton>();
                                        ammoPurchaseButton.SetInfo(coinPriceIsNotZero, childIndex, false);
                                        // The button gets the index and mediator needed to perform
                                        // the purchase itself.
                                        ammoPurchaseButton.mediator = myMediator;

                                        buttonPurchaseAmmoTransform.gameObject.SetActive(true);
                                        labelAmmoTransform.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        buttonPurchaseAmmoTransform.gameObject.SetActive(false);
                                        labelAmmoTransform.gameObject.SetActive(true);
                                    }
                                }
                            }

                            // Update the ammo count in the ammo clip bar
                            {
                                Transform labelAmountTransform = ammoClipBarTransform.FindChild("Label_AMOUNT");
                                if (labelAmountTransform != null)
                                {
                                    UILabel uiLabel = labelAmountTransform.gameObject.GetComponent<UILabel>();
                                    // Shows the current ammo against the clip maximum in the
                                    // format defined by FrontendUtils.
                                    uiLabel.text = FrontendUtils.FormatAmmoCount(ammoAmount, ammoMaxClip);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                NTExtensions.LogErrorTime("Prefab:" + panelWeaponTransform.name + " is missing child called \"Stats\"");
            }
        }
    }

    // This returns data that should be displayed. Usually, it is equivalent to the configured data 
    // for the weapons list (apart from when we unlock a new part of the weapon)
    ResourceSrc GetResourceSource()
    {
        CustomisationMgr customMgr = myMediator.GetCustomisationMgr();

        CustomisationMgr.WeaponType weapType;
        if (customMgr.FindWeaponType(currentWeapon, out weapType))
        {
            int levelCount = 0;

            ResourceSrc ret = new ResourceSrc();
            // levelCount++ hands out 0 here and 1, 2 and so on to the upgrades, so each level
            // equals the item's position among all items, hidden ones included.
            ret.AddWeaponElement(weapType.uniqueTag, levelCount++, weapType.localisationKey, weapType.rowIconName, weapType.stats,
                weapType.maxStats.firePower, weapType.frontendWeaponTransform, weapType.hiddenInShop);

            foreach (CustomisationMgr.WeaponUpgrade iterUpgrades in weapType.upgrades)
            {
                // Every upgrade uses the base type's maxStats fire power, so damage proportions
                // share one scale across the family.
                ret.AddWeaponElement(weapType.uniqueTag, levelCount++, iterUpgrades.localisationKey, iterUpgrades.rowIconName, iterUpgrades.stats,
                    weapType.maxStats.firePower, iterUpgrades.frontendWeaponTransform, iterUpgrades.hiddenInShop);
            }

            // At most one bundle row, always placed after the levels.
            if (weapType.GetWeaponBundle() != null)
            {
                CustomisationMgr.WeaponBundle iterBundles = weapType.GetWeaponBundle();
                ret.AddBundleElement(weapType.uniqueTag, iterBundles.localisationKey, iterBundles.rowIconName);
            }

            return ret;
        }
        else
        {
            NTExtensions.LogErrorTime("Couldn't find the weapon resource:" + currentWeapon);
        }

        return null;
    }

    public UITweener GetStarUnlockForCentredElement(int index)
    {

        // The index is a child position of this grid, which matches the visible item index.
        Transform child = transform.GetChild(index);
        FrontendWeaponsRow row = child.gameObject.GetComponent<FrontendWeaponsRow>();
        if (row != null)
        {
            // The tweener on the row's star unlock panel drives the unlock animation.
            UITweener tweener = row.starUnlockPanel.gameObject.GetComponent<UITweener>();
            return tweener;
        }

        NTExtensions.LogErrorTime("Star unlock panel for this element not found.");
        return null;
    }

    /// <summary>
    /// Links a row's model parent, the prefab name awaited from LoadInWeapon, and the scale and
    /// offset to apply once the model arrives.
    /// </summary>
    private struct FrontendLoadedWeaponPositioner
    {
        public Transform weaponRow;
        public string weaponName;
        public CustomisationMgr.WeaponFrontendTransform weaponTransform;

        public FrontendLoadedWeaponPositioner(Transform inWeaponRow, string inWeaponName, 
            CustomisationMgr.WeaponFrontendTransform inWeaponTransform)
        {
            weaponRow = inWeaponRow;
            weaponName = inWeaponName;
            weaponTransform = inWeaponTransform;
        }
    };
};
