/*
 * A click arms this button's delay and each onSuccess action's delay. Update polls all of them
 * every frame and fires each one independently. When the button's own delay fires, the level is
 * first unpaused if its time is paused, and then LevelManager returns to the character screen.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Return To Character Screen")]
public class FrontendReturnToCharacterScreen : MonoBehaviour
{
    public NeededAction[]              onSuccess = new NeededAction[0];
    public FrontendDelayTriggerIgnoreTimescale			delay = new FrontendDelayTriggerIgnoreTimescale();
    public bool									requestCharacterScreen = true;

    public bool RequestCharacterScreen
    {
        get {
            return requestCharacterScreen;
        }
        set {
            requestCharacterScreen = value;
        }
    }

    void Start ()
    {
        delay.Reset ();
    }
	
    void Update ()
    {
        if(delay.IsTriggered ()) {
            Trigger ();
        }

        foreach(NeededAction action in onSuccess) {
            if(action.delay.IsTriggered ()) {
                action.Trigger ();
            }
        }
    }

    void OnClick ()
    {
        delay.Set ();

        // The action delays are armed by the same click, so they start together with the button's
        // own delay.
        foreach(NeededAction action in onSuccess) {
            action.delay.Set ();
        }
    }
	
    void Trigger ()
    {
        if (SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel) {
            SingletonBehaviour<LevelManager>.Instance.SetPaused (false);
        }
        SingletonBehaviour<LevelManager>.Instance.ReturnToCharacterScreen ();
        delay.Reset ();
    }
}
