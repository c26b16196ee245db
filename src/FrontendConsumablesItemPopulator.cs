/*
 * Fills a UIGrid with one row for each shop-purchasable consumable across all groups, except
 * groups with no effect, and keeps each row's prices and sold-out state current. Start registers
 * with the mediator and builds the grid. Update rebuilds whenever the mediator sets
 * wantsRegenerate, and reports the centred row index back to the mediator every frame. Rows are
 * numbered in creation order, and that index is shared by the row script, its purchase buttons and
 * the mediator's price and stock lookups. RegeneratePrices relies on child i being item i. A
 * prompted item from the mediator makes the panel open scrolled to that row.
 */
using UnityEngine;

public class FrontendConsumablesItemPopulator : MonoBehaviour
{
    FrontendConsumablesMediator myMediator;
    
    UIGrid myGrid;
    
    public GameObject itemRowPrefab;
    
    CustomisationMgr.ConsumedEffect currentEffect;

    public void OnPriceChange()
    {
        RegeneratePrices();
    }

    public int GetNumItems()
    {
        // Equals the row count because old rows are detached before they are destroyed.
        return transform.GetChildCount();
    }
    
    public int GetCurrentItem()
    {
        FrontendConsumablesRow currentItem = FrontendUtils.GetCenteredElementTag<FrontendConsumablesRow>(gameObject);
        if (currentItem != null)
        {
            return currentItem.GetItemIndex();
        }
        // With no centred row this reports 0, the same as the first row.
        return 0;
    }

    void Start()
    {
        myMediator = FrontendConsumablesMediator.GetFromCustomisationCentral();
        myMediator.Register(this);
        myGrid = GetComponent<UIGrid>();
        if (myGrid == null)
        {
            NTExtensions.LogErrorTime("The Item Populator should be on a UI Grid");
        }
        RegenerateTheGrid();
    }

    void Update()
    {
        if (myMediator != null)
        {
            if (myMediator.wantsRegenerate)
            {
                RegenerateTheGrid();
                // The flag is cleared only after the rebuild, so one request gives one rebuild.
                myMediator.wantsRegenerate = false;
            }
            
            // Runs every frame so the mediator always knows which item is in the centre.
            myMediator.UpdateCenterSelectionItem(GetCurrentItem());
        }
    }
    
    void RegenerateTheGrid()
    {
        //Destroy all previous rows
        while(transform.GetChildCount() > 0)
        {
            GameObject tmp = transform.GetChild(0).gameObject;
            tmp.transform.parent = null;
            Object.Destroy(tmp);
        }
        
        //Assume we have a CustomisationMgr at hand
        CustomisationMgr customMgr = myMediator.GetCustomisationMgr();
        
        //Ensure we're positioned correctly at start
        UIDraggablePanel parentDraggable = transform.parent.GetComponent<UIDraggablePanel>();
        // Resets the scroll before rows are removed and added, so the panel does not keep an
        // offset from the old layout.
        parentDraggable.ResetPosition();
        
        // Starts at -1 so the first row added gets index 0; numItemsInEffect counts every row
        // added across all groups.
        int lastItemIndex = -1;
        int promptedItem = -1;
        int numItemsInEffect = 0;
        foreach (CustomisationMgr.ConsumableGroup group in customMgr.allConsumableGroups)
        {   
            //--Hide EquippedGems that have no consumables equipped
            if (group.effect == CustomisationMgr.ConsumedEffect.None)
                continue;
        
            foreach (CustomisationMgr.ConsumableType consumableType in group.consumables)
            {
                //--Free consumables don't get to appear in Shop
                if (consumableType.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.OneShot))
                    continue;
                if (consumableType.IsAvailableForShop(CustomisationMgr.ConsumableType.Shop.Endless))
                    continue;
                if (consumableType.slot == "Bonus_Cash01" || 
                    consumableType.slot == "Bonus_XP01" || 
                    consumableType.slot == "Bonus_Gold01")
                    continue;
                

                lastItemIndex++;
                numItemsInEffect++;
                // The prompted tag is cleared after its row is found, so the scroll-to-item
                // happens only on this rebuild.
                if ((myMediator.promptedItem != string.Empty) && (consumableType.uniqueTag == myMediator.promptedItem))
                {
                    promptedItem = lastItemIndex;
                    myMediator.promptedItem = string.Empty;
                }
                
                GameObject child = NGUITools.AddChild(gameObject, itemRowPrefab);
                child.transform.localScale = itemRowPrefab.transform.localScale;
                
                Transform spriteT = child.transform.FindChild("SPRITE");
                UISprite spriteS = spriteT.GetComponent<UISprite>();
                spriteS.atlas = myMediator.iconAtlas;
                spriteS.spriteName = consumableType.hudIconName;
                
                Transform titleT = child.transform.FindChild("Label_TITLE");
                UILabel titleL = titleT.GetComponent<UILabel>();
                titleL.text = consumableType.name;
                titleL.MarkAsChanged();
                
                Transform descriptionT = child.transform.FindChild("Label_DESCRIPTION");
                UILabel descriptionL = descriptionT.GetComponent<UILabel>();
                descriptionL.text = consumableType.description;
                descriptionL.MarkAsChanged();

                Transform durationT = child.transform.FindChild("Duration");
                FrontendConsumablesMediator.DurationType durationType;
                int durationValue;
                // The returned type chooses the label: Forever hides the duration block, and the
                // others use a count plus a localized unit.
                TranslateDurationValue(out durationType, out durationValue, currentEffect, consumableType);
                if (durationType == FrontendConsumablesMediator.DurationType.Forever)
                {
                    NGUITools.SetActive(durationT.gameObject, false);
                }
                else
                {
                    Transform duration = durationT.FindChild("Label_DURATION_AMOUNT");
                    UILabel durL = duration.GetComponent<UILabel>();
                    
                    // A value of 1 uses the singular key, so "1 Hour", while 2 or more use the
                    // plural key.
                    bool plural = durationValue > 1;
                    if (durationType == FrontendConsumablesMediator.DurationType.Floors)
                        durL.text = durationValue + " " + Localization.instance.Get(plural? "FloorPlural" : "Floor");
                    else if (durationType == FrontendConsumablesMediator.DurationType.Hours)
                        durL.text = durationValue + " " + Localization.instance.Get(plural? "HourPlural" : "Hour");
                    else if (durationType == FrontendConsumablesMediator.DurationType.Minutes)
                        durL.text = durationValue + " " + Localization.instance.Get(plural? "MinutePlural" : "Minute");
                    else if (durationType == FrontendConsumablesMediator.DurationType.Uses)
                        durL.text = durationValue + " " + Localization.instance.Get(plural? "ConsumableUseCounterPlural" : "ConsumableUseCounter");
                    else
                        NTExtensions.LogErrorTime("Unknown Enum:" + durationType.ToString());
                    
                    durL.MarkAsChanged();                   
                }

                Transform discountedIndicator = child.transform.FindChild("DISCOUNTED");
                if (discountedIndicator != null)
                {
                    int discountCoinPercentage;
                    int discountGoldPercentage;
            
                    if (myMediator.IsDiscounted(consumableType.uniqueTag, out discountCoinPercentage, out discountGoldPercentage))
                    {
                        NGUITools.SetActive(discountedIndicator.gameObject, true);
                        
                        Transform percentageIndicator = discountedIndicator.FindChild("Label");

                        // The coin discount wins when it is non-zero; with coin 0 and gold 20 the
                        // badge reads "20%" followed by "OFF!" on a new line.
                        int newPercentage = discountCoinPercentage != 0 ? discountCoinPercentage : discountGoldPercentage;
                        if (percentageIndicator != null)
                        {
                            UILabel percentageUILabel = percentageIndicator.gameObject.GetComponent<UILabel>();
                            percentageUILabel.text = newPercentage + "%\n OFF!";
                            percentageUILabel.MarkAsChanged();                        
                        }
                    }
                    else
                    {
                        NGUITools.SetActive(discountedIndicator.gameObject, false);
                    }
          
                }

                FrontendConsumablesRow rowScript = child.GetComponent<FrontendConsumablesRow>();
                if (rowScript != null)
                {
                    // The row learns its index so GetCurrentItem can map the centred row back to
                    // an item.
                    rowScript.Initialise(lastItemIndex);
                }
                else
                {
                    NTExtensions.LogErrorTime("The FrontendConsumablesRow component is missing from the \"" + itemRowPrefab.name + "\" prefab");
                }
                
                // update the value of the buttons that could be active
                FrontendConsumablesPurchaseButton[] purchaseButtons = child.transform.GetComponentsInChildren<FrontendConsumablesPurchaseButton>();
                if (purchaseButtons.Length == 0)
                {
                    NTExtensions.LogErrorTime("Consumable element doesn't have any purchase buttons");
                }
                foreach (FrontendConsumablesPurchaseButton purchaseButton in purchaseButtons)
                {
                    // Every purchase button in the row gets the same item index as the row.
                    purchaseButton.SetInfo(lastItemIndex);
                }
            }
        }
        

        // Needs at least two rows, since a single row would make the divisor numItemsInEffect - 1
        // equal zero.
        if (promptedItem != -1 && numItemsInEffect > 1)
        {
            //This spring will transition the ribbon to the offset of lastItem, each element on the ribbon is offset by 1/(maxIndex-minIndex)
            float ost = promptedItem * (1f/(numItemsInEffect-1));
            parentDraggable.relativePositionOnReset = new Vector2(ost, 0f);
        }
        
        myGrid.Reposition();
        // Reset after Reposition so the laid-out rows are scrolled to relativePositionOnReset,
        // when it was set above.
        parentDraggable.ResetPosition();
        
        // Prices are filled last because the rows, and their index order, must already exist.
        RegeneratePrices();
    }
    
    void RegeneratePrices()
    {
        int child_ct = transform.GetChildCount();
        for(int i = 0; i < child_ct; ++i)
        {
            Transform child = transform.GetChild(i);

            Transform coinBtnT = child.FindChild("Button_Purchase_Coin");
            Transform goldBtnT = child.FindChild("Button_Purchase_Gold");
            Transform orLabelT = child.FindChild("Label_OR");
            Transform soldOutT = child.FindChild("Sprite_SOLDOUT");

            // Child index i is passed as the item index, matching the order in which
            // RegenerateTheGrid created the rows.
            bool stillBuyable = myMediator.CanBeBought(i);
            
            if (stillBuyable)
            {
                NGUITools.SetActive(soldOutT.gameObject, false);
            
                int coinPrice = myMediator.GetMoneyPrice(true, i, false);
                int goldPrice = myMediator.GetMoneyPrice(false, i, false);
                // The third argument asks the mediator for an alternative gold price, which the
                // button setup receives alongside the regular prices.
                int goldPriceAlt = myMediator.GetMoneyPrice(false, i, true);
                ((Transform)coinBtnT).GetComponent<FrontendConsumablesPurchaseButton>().paymentMethod = Frontend.PaymentMethod.Coins;
                ((Transform)goldBtnT).GetComponent<FrontendConsumablesPurchaseButton>().paymentMethod = Frontend.PaymentMethod.Gold;
                
                FrontendUtils.SetupUpPricePurchaseButtons(coinBtnT, coinPrice, goldBtnT, goldPrice, null, goldPriceAlt, orLabelT);
            }
            else
            {
                // A sold-out row shows only the sold-out sprite and hides both purchase buttons
                // and the "or" label.
                NGUITools.SetActive(soldOutT.gameObject, true);
                NGUITools.SetActive(coinBtnT.gameObject, false);
                NGUITools.SetActive(goldBtnT.gameObject, false);
                NGUITools.SetActive(orLabelT.gameObject, false);
            }
        }
    }
    
    
    /// <summary>
    /// Returns false only for a null consumable. Minutes take precedence over floors, and neither
    /// set means Forever. For example, 90 minutes gives Minutes 90, and 3 floors gives Uses 3 when
    /// the effect passed is None, or Floors 3 otherwise.
    /// </summary>
    static bool TranslateDurationValue(out FrontendConsumablesMediator.DurationType durationType, out int durationValue, CustomisationMgr.ConsumedEffect consumableGroup, CustomisationMgr.ConsumableType consumableType)
    {
        if(consumableType != null)
        {
            if (consumableType.lifetimeMinutes > 0)
            {
                // Whole hours are shown as Hours (120 minutes displays as 2), anything else as
                // Minutes rounded up (30 displays as 30).
                if (consumableType.lifetimeMinutes % 60f == 0f)
                {
                    durationType = FrontendConsumablesMediator.DurationType.Hours;
                    durationValue = (int)(consumableType.lifetimeMinutes / 60f);
                }
                else
                {
                    durationType = FrontendConsumablesMediator.DurationType.Minutes;
                    durationValue = Mathf.CeilToInt(consumableType.lifetimeMinutes);
                }
                return true;
            }
            else if (consumableType.lifetimeFloors > 0)
            {
                // The consumableGroup parameter decides how floors are shown: a None effect counts
                // them as uses.
                if (consumableGroup == CustomisationMgr.ConsumedEffect.None)
                {
                   durationType = FrontendConsumablesMediator.DurationType.Uses;
                }
                else
                {
                    durationType = FrontendConsumablesMediator.DurationType.Floors;
                }
                durationValue = consumableType.lifetimeFloors;
                return true;
            }
            else 
            {
                durationType = FrontendConsumablesMediator.DurationType.Forever;
                durationValue = 0;
                return true;
            }
        }
        else
        {
            durationType = FrontendConsumablesMediator.DurationType.Forever;
            durationValue = 0;
            return false;
        }
    }
    
    /// <summary>
    /// Checks this transform and then each ancestor in turn, returning the first object with the
    /// given name, or null once the root is passed.
    /// </summary>
    static GameObject FindParent(Transform myTrans, string parentName)
    {
        if (myTrans.gameObject.name == parentName)
            return myTrans.gameObject;
        
        if (myTrans.parent == null)
            return null;
            
        return FindParent(myTrans.parent, parentName);
    }    
}
