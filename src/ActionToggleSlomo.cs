/*
 * Action that restores the time scale to 1 when Slomo is false; Run completes in a single step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ActionToggleSlomo : ScriptableObject, ActionInterface<GameObject>
{	
	public bool Slomo = true;
	
	public IEnumerator Run( GameObject gameObject)
	{
		if(Slomo)
		{
		}
		else
		{
			Time.timeScale = 1.0f;
		}
		yield break;
	}
	
	public void Finish(GameObject gameObject, bool interrupted)
	{
	}
}
