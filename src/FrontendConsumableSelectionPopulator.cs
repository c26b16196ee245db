/*
 * Builds one selector button per consumable group that has a real effect and is not empty, under
 * this grid or infinite ribbon. OnEnable only raises a flag; the next Update destroys the old
 * buttons and calls Regenerate, which clears the flag, so a rebuild happens once per enable. After
 * populating, the children are laid out by UIGrid if present, or else by UIInfiniteRibbon. In the
 * ribbon case the populator also registers with the mediator and snaps the panel to a cell
 * whenever a drag ends. The mediator can then ask which effect is centred or spring a given effect
 * to the centre.
 */
using UnityEngine;

public class FrontendConsumableSelectionPopulator : MonoBehaviour
{
    public FrontendConsumablesMediator mediator;
    public GameObject uiPrefab;
  
    bool forceRegeneration = false;
    
    UIDraggablePanel parentDraggable;
      
    void Start()
    {
        parentDraggable = transform.parent.GetComponent<UIDraggablePanel>();
        if (parentDraggable == null)
        {
            NTExtensions.LogErrorTime("We expect that a selection populator has a parent with a UIDraggablePanel component.");
        }
        
        if (transform.GetChildCount() > 0)
        {
            NTExtensions.LogErrorTime("A Grid that are populated by script shouldn't have any children at start-up");
        }
    }

    void Update()
    {
        if (forceRegeneration)
        {
            // Iterates backwards and detaches each child before Destroy, because Destroy is
            // deferred to the end of the frame and the old buttons would otherwise still be laid
            // out with the new ones.
            for (int i = transform.childCount - 1; i >= 0; --i)
            {
                Transform oldChild = transform.GetChild(i);
                oldChild.parent = null;
                Destroy(oldChild.gameObject);
            }
            Regenerate();
        }
    }
    
    void OnEnable()
    {
        // Only flags a rebuild; the next Update reads the flag and calls Regenerate.
        forceRegeneration = true;
    }

    void Regenerate()
    {
        CustomisationMgr.ConsumableGroup firstAvailableGroup = null;
      
        CustomisationMgr customMgr = mediator.GetCustomisationMgr();
        System.Collections.Generic.List<CustomisationMgr.ConsumableGroup> groups = customMgr.allConsumableGroups;
        if (groups.Count == 0)
        {
            NTExtensions.LogErrorTime("There is no consumables to populate with");
        }
        foreach (CustomisationMgr.ConsumableGroup group in groups)
        {
            //--Hide EquippedGems that have no consumables equipped
            if (group.effect == CustomisationMgr.ConsumedEffect.None || group.IsEmpty())
                continue;
            
            // Both flags stay false, so the EQUIPPED and SOLDOUT labels below are always set
            // inactive.
            bool allComingSoon = false;
            bool somethingIsEquipped = false;
            
            GameObject child = NGUITools.AddChild(gameObject, uiPrefab);
            // Copies the prefab's authored scale onto the new button.
            child.transform.localScale = uiPrefab.transform.localScale;
            FrontendConsumablesSelectorButton frontendConsumablesSelect = child.GetComponent<FrontendConsumablesSelectorButton>();
            // The effect stored here is what GetCenteredElementTag and MoveElementToCenter read
            // back through GetEffect.
            frontendConsumablesSelect.SetGlue(mediator, group.effect);

            if (firstAvailableGroup == null)
            {
                firstAvailableGroup = group;
            }            
            
            Transform iconT = child.transform.FindChild("IMG_WEAPON");
            UISprite iconS = iconT.GetComponent<UISprite>();
            iconS.atlas = mediator.buttonAtlas;
            iconS.spriteName = group.buttonIconName;
            
            Transform equippedLblT = child.transform.FindChild("Label_EQUIPPED");
            if (equippedLblT != null)
            {
                NGUITools.SetActive(equippedLblT.gameObject, somethingIsEquipped);
            }
            else
            {
                NTExtensions.LogErrorTime("We no longer have EQUIPPED labels on buttons so delete the code hooks for them");
            }
            
            Transform soldOutT = child.transform.FindChild("Label_SOLDOUT");
            if (soldOutT != null)
            {
                NGUITools.SetActive(soldOutT.gameObject, allComingSoon);
            }
            else
            {
                NTExtensions.LogErrorTime("We no longer have SOLDOUT labels on buttons so delete the code hooks for them");
            }
            
            Transform labelT = child.transform.FindChild("Label_NAME");
            if (labelT != null)
            {
                UILabel labelL = labelT.GetComponent<UILabel>();
                // The button label is looked up through Localization using the group's key, not
                // shown as the raw key.
                labelL.text = Localization.instance.Get( group.buttonLocalisationKey );
                labelL.MarkAsChanged();
            }
        }      
        
        // Refresh the position given the list of children.
        if (gameObject.GetComponent<UIGrid>())
        {
            gameObject.GetComponent<UIGrid>().Reposition();
        }
        else if (gameObject.GetComponent<UIInfiniteRibbon>())
        {
            gameObject.GetComponent<UIInfiniteRibbon>().Reposition();
            mediator.SetUsingInfiniteRibbon(this);
            
            // Replaces any existing drag-finished handler so the panel springs to the nearest cell
            // when dragging stops.
            parentDraggable.onDragFinished = CallbackDragHasFinished;         
        }
            
        forceRegeneration = false;
    }    
    
    void CallbackDragHasFinished()
    {
        FrontendUtils.SpringPanelToCell(gameObject, parentDraggable);
    }
 
    
    public bool GetCenteredElementTag(out CustomisationMgr.ConsumedEffect outEffect)
    {
        FrontendConsumablesSelectorButton button = FrontendUtils.GetCenteredElementTag<FrontendConsumablesSelectorButton>(gameObject);

        if (button != null)
        {
            outEffect = button.GetEffect();
            return true;
        }
        
        // When no button is centred the out value is a placeholder, so callers must check the
        // returned bool.
        outEffect = CustomisationMgr.ConsumedEffect.Multipler_XP;
        return false;
    }

    public void MoveElementToCenter(CustomisationMgr.ConsumedEffect consumedEffect)
    {
        // Springs the first button whose effect equals the requested one to the centre of the
        // draggable panel.
        FrontendUtils.SpringCellToCenter<FrontendConsumablesSelectorButton>(gameObject, parentDraggable, x => x.GetEffect() == consumedEffect);
    }
    
    /// <summary>
    /// True only when every consumable in the group is marked coming soon; a group with no
    /// consumables also returns true.
    /// </summary>
    bool AllComingSoon(CustomisationMgr.ConsumableGroup consumableGroup)
    {
        foreach (CustomisationMgr.ConsumableType con in consumableGroup.consumables)
        {
            if (!  con.comingSoon)
                return false;
        }
        return true;
    }
    
}
