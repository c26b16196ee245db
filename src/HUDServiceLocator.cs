/*
 * Holds a static IPanelContainer for the star panel, read through GetStarPanelContainer. Endless
 * levels always get a blank container; otherwise Awake uses a HUDStarPanelContainer found in the
 * scene, and OnDestroy puts a blank one back.
 */
using UnityEngine;

public class HUDServiceLocator : MonoBehaviour
{
    public static IPanelContainer starPanelContainer = new HUDBlankPanelContainer();

    // Use this for initialization
    void Awake()
    {
        if(LevelManager.Instance.CurrentLevelType == LevelType.Endless)
        {
            starPanelContainer = new HUDBlankPanelContainer();
            return;
        }
        
        HUDStarPanelContainer starDisplay = (HUDStarPanelContainer) FindObjectOfType(typeof(HUDStarPanelContainer));
        if(starDisplay != null)
        {
            starPanelContainer = starDisplay;
        }
        else
        {
            // get a default one
            if (starPanelContainer == null)
            {
                starPanelContainer = new HUDBlankPanelContainer();
            }
        }
    }

    public static IPanelContainer GetStarPanelContainer()
    {
        return starPanelContainer;
    }
    
    void OnDestroy()
    {
        starPanelContainer = new HUDBlankPanelContainer();
    }
}
