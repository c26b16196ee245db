using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands every GameplayEvent it receives to all the registered delegates, at once, in the order
/// they registered.
/// </summary>
public class EventDistributor : SingletonBehaviour<EventDistributor>
{
	public delegate void OnEventRecieveDel(GameplayEvent cEvent);

	private List<OnEventRecieveDel> m_Delegates = new List<OnEventRecieveDel>();

	/// <summary>
	/// A delegate already registered (same target and method) is not added twice.
	/// </summary>
	public void RegisterDelegate(OnEventRecieveDel del)
	{
		if (del != null && !m_Delegates.Contains(del))
		{
			m_Delegates.Add(del);
		}
	}

	public void UnregisterDelegate(OnEventRecieveDel del)
	{
		m_Delegates.Remove(del);
	}

	/// <summary>
	/// Delegates may register or unregister while an event is handed out: one unregistered
	/// meanwhile is skipped, one registered meanwhile gets the next event. An exception in one
	/// delegate is logged and the others still get the event.
	/// </summary>
	public void RecieveEvent(GameplayEvent cEvent)
	{
		if (cEvent == null)
		{
			return;
		}
		OnEventRecieveDel[] delegates = m_Delegates.ToArray();
		foreach (OnEventRecieveDel del in delegates)
		{
			if (!m_Delegates.Contains(del))
			{
				continue;
			}
			try
			{
				del(cEvent);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
