/*
 * Clears the mediator's discounts when DoMenuExit is called; the enable and disable hooks do
 * nothing.
 */
using UnityEngine;

public class FrontendDojoPanelSentry : MonoBehaviour {
    public FrontendDojoMediator mediator;

	void OnEnable () {
	
	}
	
	void OnDisable () {
	
	}
    public void DoMenuExit()
    {
        mediator.ClearDiscounts();
    }
}
