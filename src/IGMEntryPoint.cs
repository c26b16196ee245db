/*
 * A click starts the delay; once Update sees it trigger, the event named by entryPointEventName
 * goes to every PlayMakerFSM on igmFsmObject and the delay is reset. Other code can swap the
 * target through IgmFsmObject. With no object set, a warning is logged instead.
 */
using UnityEngine;

public class IGMEntryPoint : MonoBehaviour
{
	public string entryPointEventName;
	public GameObject igmFsmObject;
	public FrontendDelayTriggerIgnoreTimescale delay;
	
	private PlayMakerFSM[] fsms;
	
	public GameObject IgmFsmObject
	{
		get { return igmFsmObject; }
		set { igmFsmObject = value; }
	}

	void Start ()
	{
		delay.Reset();
	}

	void OnClick ()
	{
		delay.Set();
	}

	void Update ()
	{
		if (delay.IsTriggered())
		{
			Trigger();
			delay.Reset();
		}
	}

	private void Trigger ()
	{
		if (igmFsmObject != null)
		{
			fsms = igmFsmObject.GetComponents<PlayMakerFSM>();
			foreach (PlayMakerFSM fsm in fsms)
			{
				fsm.Fsm.Event(entryPointEventName);
			}
		}
		else
		{
			NTExtensions.LogWarningTime( gameObject + " has an empty IGM FSM reference on it." );
		}
	}
}
