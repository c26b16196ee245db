/*
 * Shows click-triggered notifications one at a time. AddNotificationTriggeredOnClick sends OnClick
 * to the object at once when nothing is on screen, and otherwise queues it. OnNotificationDone
 * clears the on-screen flag, and Update then pops the oldest queued object and sends it OnClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrontendNotificationQueue : MonoBehaviour
{
	List<GameObject> notificationsTriggeredOnClick = new List<GameObject>();
	bool isNotificationOnScreen = false;

	public bool IsNotificationOnScreen { get { return isNotificationOnScreen; } }
	public int OutstandingNotifications { get { return notificationsTriggeredOnClick.Count; } }

	public static FrontendNotificationQueue GetFromNotificationQueue()
	{
		string name = "NotificationQueue";
		GameObject gameObj = GameObject.Find(name);
		// Finds the queue by its scene object name. Callers get null, with an error logged, if the
		// object or component is missing.
		if(gameObj)
		{
			FrontendNotificationQueue component = gameObj.GetComponent<FrontendNotificationQueue>();
			if(component == null)
			{
				NTExtensions.LogErrorTime("Found the \"" + name + "\" game object but it does not have a FrontendNotificationQueue component on it");
				return null;
			}
			return component;
		}
		else
		{
			NTExtensions.LogErrorTime("Could not find the \"" + name + "\" game object. It is created as part of the main menu");
			return null;
		}
	}

	public void AddNotificationTriggeredOnClick(GameObject gameObj)
	{
		if(isNotificationOnScreen)
		{
			notificationsTriggeredOnClick.Add(gameObj);
		}
		else
		{
			PutNotificationOnScreen(gameObj);
		}
	}

	public void OnNotificationDone()
	{
		if(!isNotificationOnScreen)
		{
			// A done call with nothing on screen is logged but still clears the flag.
			NTExtensions.LogErrorTime("ASSERT FAILURE");
		}
		isNotificationOnScreen = false;
	}

	void PutNotificationOnScreen(GameObject gameObj)
	{
		if(isNotificationOnScreen)
		{
			NTExtensions.LogErrorTime("ASSERT FAILURE");
		}
		// The flag is set before SendMessage, so a notification added from inside the OnClick
		// handler is queued instead of shown at once.
		isNotificationOnScreen = true;
		gameObj.SendMessage("OnClick");
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!isNotificationOnScreen && notificationsTriggeredOnClick.Count > 0)
		{
			GameObject gameObj = notificationsTriggeredOnClick[0];
			// Remove takes the first matching entry, which is the head, so order is first in,
			// first out. At most one notification is released per frame.
			notificationsTriggeredOnClick.Remove(gameObj);
			PutNotificationOnScreen(gameObj);
		}
	}
}
