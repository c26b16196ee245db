using UnityEngine;
using System.Collections;

/// <summary>
/// Enables the PlayerBlock on the object, optionally only until the action finishes
/// </summary>
public class EnablePlayerBlock : ScriptableObject, ActionInterface<GameObject> 
{
	/// <summary>
	/// When false, the block stays enabled after the action ends.
	/// </summary>
	public bool Temporarily = true;
	
	public IEnumerator Run(GameObject gameObject)
	{
		PlayerBlock blockComp = gameObject.GetOrCreateComponent<PlayerBlock>();
		bool oldEnabled = blockComp.enabled;
		blockComp.enabled = true;
		if( Temporarily )
		{
			// The earlier enabled state comes back only after WaitForFinish completes.
			yield return new WaitForFinish();
      		blockComp.enabled = oldEnabled;
		}
	}
	
	public void Finish (GameObject gameObject, bool interrupted)
	{
	}
}
