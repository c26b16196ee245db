/*
 * A click arms the delay. When Update sees it trigger, LevelManager is asked to prompt endless
 * mode, and the delay is reset so each click fires once.
 */
using UnityEngine;

public class FrontendPromptEndlessMode : MonoBehaviour
{
    public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();

    void Start ()
    {
        delay.Reset ();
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
        SingletonBehaviour<LevelManager>.Instance.PromptEndlessMode ();
        delay.Reset ();
    }
}
