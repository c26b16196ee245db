/*
 * A click arms the delay, and the delay resets when it triggers. The mediator is told the level-up
 * panel is done only when ShouldDoMediatorNotification is false, which is the property's default.
 */
using UnityEngine;

public class FrontendRewardLevelUpButton : MonoBehaviour
{
    private FrontendRewardMediator myMediator;
    public FrontendDelayTrigger delay;

    public bool ShouldDoMediatorNotification { get; set; }

    void Start ()
    {
        delay.Reset ();
        myMediator = FrontendRewardMediator.GetFromCustomisationCentral ();
    }
	
    void Update ()
    {
        if(delay.IsTriggered ()) {
            Trigger ();
        }
    }
	
    void OnClick ()
    {
        delay.Set ();
    }
	
    void Trigger ()
    {
        if(!ShouldDoMediatorNotification) {
            myMediator.OnLevelUpPanelDone ();
        } 
        delay.Reset ();
    }
}
