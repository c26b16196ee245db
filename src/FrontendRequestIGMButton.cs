/*
 * After a click's delay triggers, this requests the floor-complete in-game message, passing
 * igmDelay and whether the latest level is endless.
 */
using UnityEngine;

public class FrontendRequestIGMButton : MonoBehaviour
{
    public FrontendDelayTrigger			delay;
    public float igmDelay;
    public bool forEndless = false;

    void Update ()
    {
        if (delay.IsTriggered ()) {
            Trigger ();
        }
    }

    void OnClick ()
    {
        delay.Set ();
    }

    void OnDisable ()
    {
        // If the object is disabled while a click is still pending, the request is sent
        // immediately instead of being lost.
        if(delay.IsSet ()) {
            Trigger ();
        }
    }

    void Trigger ()
    {
        delay.Reset ();
        IGMManager manager = IGMManager.GetFromInGameMessaging ();

        if (manager != null) {
            // forEndless is overwritten from the latest level on every trigger, so the value it
            // held before is not what gets passed.
            forEndless = SingletonBehaviour<LevelManager>.Instance.LatestLevel.IsEndless;
            manager.RequestFloorCompleteIGM (igmDelay, forEndless);
        }
    }
}
