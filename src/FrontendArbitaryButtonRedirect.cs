/*
 * Forwards a click on this object to another GameObject as an OnClick message, after an optional
 * delay. The message goes out at once when the delay is instant, from Update once it fires, or
 * from OnDisable if it is still armed. A guard flag set around the send logs an error if the
 * forwarded click comes back into this component.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Arbitary Button Redirect")]
public class FrontendArbitaryButtonRedirect : MonoBehaviour
{
 
    public GameObject redirectTarget;
    private bool infiniteLoopGuard;

	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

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
	    if(infiniteLoopGuard)
	    {
	        NTExtensions.LogErrorTime("The arbitary button redirect on "+gameObject.name+" has recieved an OnClick message when it is sending an OnClick message elsewhere. High chance this is wrong");
	    }

		delay.Set();

		if(delay.IsInstant())
		{
			Trigger();
		}
	}

	void Trigger()
	{
		delay.Reset();
	    if(infiniteLoopGuard)
	    {
	        NTExtensions.LogErrorTime("The arbitary button redirect on "+gameObject.name+" has recieved an OnClick message when it is sending an OnClick message elsewhere. High chance this is wrong");
	    }
	    // Set only for the duration of SendMessage, so an OnClick that arrives during the send is
	    // detected.
	    infiniteLoopGuard = true;
		if(redirectTarget != null)
	    {
	        // A target with this name also sets CustomisationPlayer.IfShowDouble before the click
	        // is passed on.
	        if(redirectTarget.name == "To_Funds_Root")
	        {
	            CustomisationPlayer.GetPersistentInstance().IfShowDouble = true;
	        }
	        redirectTarget.SendMessage("OnClick");
	    }
	    infiniteLoopGuard = false;
	}

	void OnDisable()
	{
		if(delay.IsSet())
		{
			Trigger();
		}
	}
}
