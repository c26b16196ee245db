using UnityEngine;
using System.Collections;

/// <summary>
/// Disables the PlayerBlock on the object, optionally only until the action finishes
/// </summary>
public class DisablePlayerBlock : ScriptableObject, ActionInterface<GameObject> 
{
	/// <summary>
	/// When false, the block stays disabled after the action ends.
	/// </summary>
	public bool Temporarily = true;
	
	public IEnumerator Run(GameObject gameObject)
	{
		PlayerBlock blockComp = gameObject.GetOrCreateComponent<PlayerBlock>();
		bool oldEnabled = blockComp.enabled;
		blockComp.enabled = false;
		if( Temporarily ) 
		{
			// Restores the prior state only when the action finishes normally; an interrupted
			// coroutine leaves the block disabled.
			yield return new WaitForFinish();
      		blockComp.enabled = oldEnabled;
		}
	}
	
	public void Finish (GameObject gameObject, bool interrupted)
	{
	}
}
