/*
 * Singleton meant for local notifications, keyed by string, with per-key body, image and fire
 * time. As written, creating, clearing and the pause handler do nothing, HasNotification reports
 * false and FindNotificationData returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;


public class FrontendLocalNotificationManager : SingletonBehaviour<FrontendLocalNotificationManager>
{
	/// <summary>
	/// Maps a notification key to an integer id.
	/// </summary>
	private Dictionary<string, int> NotificationKeyToId;
	
	public struct LocalNotificationData
	{
		public string dataKey;
		public string bodyData;
		public string imageData;
		
		public float fireTime;
	}
	
	LocalNotificationData[] notificationsAvailable;
	private const string SwipeActionLocKey = "IOSSwipe_Fight";
	
	void Awake ()
	{
	}
	
	void OnApplicationPause(bool didPause)
	{
	}
	
	public void ClearAllNotifications ()
	{
	}
	
	public void CreateNotification (string reqdKey, float fireTime)
	{
	}
	
	public void ClearNotification (string reqdKey)
	{
	}
	
	public bool HasNotification (string reqdKey)
	{
		// Returns false for every key, including null.
		return false;
	}
	
	LocalNotificationData? FindNotificationData(string reqdKey)
	{
		return null;
	}
}
