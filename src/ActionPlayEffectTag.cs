/*
 * Plays Tag through the target object's EffectsTableComponent, adding that component if it is
 * missing, and completes in the same step; Finish does nothing.
 */
using UnityEngine;
using System.Collections;

public class ActionPlayEffectTag : ScriptableObject, ActionInterface< GameObject > {

	public EffectTag Tag;
	
	public IEnumerator Run( GameObject gameObject )
	{
		EffectsTableComponent etc = gameObject.GetOrCreateComponent< EffectsTableComponent >();
		etc.PlayEffect( Tag );
		yield break;
	}
	
	public void Finish( GameObject context, bool interrupted )
	{
	}
}
