/*
 * Button handler that, on click, tells the linked FrontendStaminaLoss component that the player
 * has committed to the fight.
 */
using UnityEngine;

public class FrontendCommitToLevelButton : MonoBehaviour
{
    public FrontendStaminaLoss staminaEffects;
    

    public GameObject StaminaEffects
    {
        get
        {
            return staminaEffects.gameObject;
        }
        set
        {
            // The assignment only takes effect when the given object carries a
            // FrontendStaminaLoss; otherwise the previous component is kept.
            FrontendStaminaLoss component = value.GetComponent<FrontendStaminaLoss>();
            if(component != null)
                staminaEffects = component;
        }
    }
	
	void Start()
    {
	
	}

    void OnClick()
    {
        CustomisationPlayer playerstate = CustomisationPlayer.GetPersistentInstance();
        bool hasConsumableToUse = !string.IsNullOrEmpty(playerstate.HasTemporaryTest());
        
        if (staminaEffects != null)
        {
            staminaEffects.OnCommitToFight();
        }
    }
}
