/*
 * Lets a click close an objective panel after a delay that ignores timescale. OnClick arms its own
 * delay and each onSuccess action's delay, and Update fires whichever has triggered.
 */
using UnityEngine;

public class HUDCancelObjectiveDisplay : MonoBehaviour {

	HUDObjectiveDisplay display;
	HUDIntroObjectiveDisplay introDisplay;

	public GameObject parentDisplay;
	public NeededAction[] onSuccess = {}; // Something to run on the level objective being achieved 

	public FrontendDelayTriggerIgnoreTimescale delay = new FrontendDelayTriggerIgnoreTimescale();
	// Use this for initialization
	void Start () 
	{
		display = parentDisplay.GetComponent<HUDObjectiveDisplay>();
		// The intro display is looked up only when the parent has no objective display.
		if(display == null)
		{
			introDisplay = parentDisplay.GetComponent<HUDIntroObjectiveDisplay>();
		}
		delay.Reset();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(delay.IsTriggered())
		{
			Trigger();
		}

		foreach(NeededAction action in onSuccess)
		{
			if(action.delay.IsTriggered())
			{
				action.Trigger();
			}
		}
	}
	
	void OnClick()
	{
		delay.Set();

		foreach(NeededAction action in onSuccess)
		{
			action.delay.Set();
		}
	}

	void Trigger()
	{
		if(display != null)
		{
			// On a running display, the first trigger only skips its tweens; a later one, once it
			// is skipping or finished, closes the panel.
			if(display.IsSkipping || display.AreTweenersFinished())
			{
				display.DeactivatePanel();
			}
			else
			{
				display.Skip();
			}
		}

		if(introDisplay != null)
		{
			introDisplay.DeactivatePanel();
		}

		delay.Reset();
	}
}
