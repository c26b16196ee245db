/*
 * Closes the district-complete reward panel. Clicks are ignored while the mediator is connecting.
 * On trigger, the mediator is told the panel is done and this button subscribes to ConnectSuccess.
 * When that event fires, it sends "onclick" to its PlayMaker FSM and unsubscribes, so each trigger
 * yields at most one FSM event.
 */
using UnityEngine;

public class FrontendRewardDistrictCompleteButton : MonoBehaviour
{
    private FrontendRewardMediator myMediator;
    public FrontendDelayTrigger delay;
    private PlayMakerFSM fsm;

    void Start ()
    {
        delay.Reset ();
        fsm = this.gameObject.GetComponent<PlayMakerFSM> ();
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
        if (myMediator.ifconnecting) {
            return;
        }
        delay.Set ();
    }

    void Trigger ()
    {
        myMediator.OnDistrictCompletePanelDone (); 
        myMediator.ConnectSuccess += ConnectSuccessMethod; 
        delay.Reset ();
    }

    public void ConnectSuccessMethod()
    {
        fsm.Fsm.Event ("onclick");
        myMediator.ConnectSuccess -= ConnectSuccessMethod;
    }
}
