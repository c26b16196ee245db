/*
 * Hides its own object at start and handles clicks through a delay trigger. An instant delay
 * triggers inside OnClick; otherwise Update triggers later, or OnDisable fires a pending click.
 * Triggering only resets the delay.
 */
using UnityEngine;

public class FrontendGameCenterButton : MonoBehaviour
{
    public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	// Use this for initialization
	private void Start ()
    {
        delay.Reset();
        NGUITools.SetActiveSelf(gameObject, false);
	}
	
	// Update is called once per frame
	private void Update ()
    {
		if (delay.IsTriggered())
        {
            Trigger();
        }
	}

    private void OnClick()
    {
        delay.Set();
        if (delay.IsInstant())
        {
            Trigger();
        }
    }
    
    private void Trigger()
    {
        delay.Reset();
    }

    private void OnDisable()
    {
        if (delay.IsSet())
        {
            Trigger();
        }
    }
}
