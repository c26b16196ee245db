using System;
using UnityEngine;
using DortaRa;


public class StateEventParameters : ScriptableObject, StateEvent
{
	[SerializeField]
	private EventType type = EventType.Custom;
	
	public EventType Type
	{
		get { return type; }
	}
	
	public bool Matches(StateEvent evt)
	{
		// We either match all custom types or one specific type
		return (Type != EventType.Custom && Type == evt.Type) || 
			   (Type == EventType.Custom && this == evt);
	}
}
