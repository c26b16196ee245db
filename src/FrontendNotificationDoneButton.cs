/*
 * After a click, tells the notification queue the current notification is done once the delay
 * trigger fires, or at once if the object is disabled while the delay is pending.
 */
using UnityEngine;

public class FrontendNotificationDoneButton : MonoBehaviour {

	FrontendNotificationQueue myQueue;

	public FrontendDelayTrigger delay = new FrontendDelayTrigger();

	// Use this for initialization
	void Start ()
	{
		myQueue = FrontendNotificationQueue.GetFromNotificationQueue();
		delay.Reset();
	}

	// Update is called once per frame
	void Update ()
	{
		if(delay.IsTriggered()){
			Trigger();
		}
	}
	void OnDisable()
	{
		if(delay.IsSet()){
			Trigger();
		}
	}

	void OnClick () 
	{
		delay.Set();
	}

	
	void Trigger ()
	{
		delay.Reset();
		myQueue.OnNotificationDone();
	}

}
