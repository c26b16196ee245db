/*
 * Claims the daily gift at giftIndex through FriendTrackerProxy once the click delay fires.
 */
using UnityEngine;

//Daily gift claim...
public class GiftCollectButton : MonoBehaviour
{   
    //~~ Public Properties ~~//
    public int giftIndex
    {
        get;
        set;
    }

    public FrontendDelayTrigger delay;

    void Start()
    {
        delay.Reset();
    }

    void Update()
    {
        if(delay.IsTriggered())
        {
            Trigger();
        }
    }

    void OnClick()
    {
        // Only arms the delay; the claim request is sent from Update, and this button has no
        // instant path in OnClick.
        delay.Set();
    }

    void OnDisable()
    {
    }


    void Trigger()
    {
        FriendTrackerProxy gifter = SingletonBehaviour<FriendTrackerProxy>.Instance;
        gifter.RequestGiftCollect(this.giftIndex);

        // Reset after the request so the claim is not sent again on the next frame.
        delay.Reset();
    }
}
