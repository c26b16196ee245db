/*
 * Keeps two lists of parameterless draw callbacks that other components add themselves to and
 * remove themselves from: one for GUI debug displays and one for gizmo displays. Start also resets
 * the global time scale to 1.
 */
using System.Collections.Generic;

using UnityEngine;

public class DebugManager : SingletonBehaviour<DebugManager> 
{
	// Public Variables
	public bool ShowDebugDisplay = true;

	// Delegates
	public delegate void DebugDisplayDelegate();
	
	// Private Variables
	private List<DebugDisplayDelegate> debugDisplays = new List<DebugDisplayDelegate>();
	private List<DebugDisplayDelegate> gizmoDebugDisplays = new List<DebugDisplayDelegate>();

	// Methods ---------------------------------------------------

	public void AddDebugDisplay(DebugDisplayDelegate displayDelegate) 
	{ 
		if (displayDelegate != null)
		{
			// Adding the same callback twice stores it twice, and null callbacks are ignored.
			debugDisplays.Add(displayDelegate);
		}
	}
	public void RemoveDebugDisplay(DebugDisplayDelegate displayDelegate) 
	{ 
		if (displayDelegate != null)
		{
			// List.Remove drops only the first match, and delegates match by target and method, so
			// a callback added twice needs two removals.
			debugDisplays.Remove(displayDelegate);
		}
	}

	public void AddGizmoDebugDisplay(DebugDisplayDelegate displayDelegate)
	{ 
		if (displayDelegate != null)
		{
			gizmoDebugDisplays.Add(displayDelegate);
		}
	}
	public void RemoveGizmoDebugDisplay(DebugDisplayDelegate displayDelegate)
	{ 
		if (displayDelegate != null)
		{
			gizmoDebugDisplays.Remove(displayDelegate);
		}
	}

	void Start ()
	{
		Time.timeScale = 1.0f; //force time scale to 1 on start
		
	}
}
