/*
 * Turns a click on the tower-complete button into a delayed call to the mediator, then sends
 * onclick to the PlayMaker FSM when the mediator raises ConnectSuccess.
 */
using UnityEngine;

public class FrontendRewardTowerCompleteButton : MonoBehaviour
{
    FrontendRewardMediator myMediator;
    
    PlayMakerFSM fsm;

    public FrontendDelayTrigger delay;

    // Use this for initialization
    void Start ()
    {
        fsm = gameObject.GetComponent<PlayMakerFSM>();
        delay.Reset();
        myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
	}

    // Update is called once per frame
    void Update()
    {
        if (delay.IsTriggered())
        {
            Trigger();
        }
    }

    void OnClick()
    {
        // Clicks are ignored while the mediator reports a connection in progress.
        if (myMediator.ifconnecting)
        {
            return;
        }
        delay.Set();
    }

    void Trigger()
    {
        myMediator.OnTowerCompletePanelDone();
        myMediator.ConnectSuccess += ConnectSuccessMethod;
        // Resetting the delay makes Trigger run once per click.
        delay.Reset();
    }

    public void ConnectSuccessMethod()
    {
        fsm.Fsm.Event("onclick");
        // Unsubscribes itself, so one subscription produces one onclick.
        myMediator.ConnectSuccess -= ConnectSuccessMethod;
    }
}
