/*
 * Turns off the child named ChildName under the given object in one step. Finish does nothing.
 */
using System.Collections;
using UnityEngine;

public class DeactivateChildGameObject : ScriptableObject, ActionInterface<GameObject>
{
	public string ChildName;

	public IEnumerator Run(GameObject gameObject)
	{
		GameObject child = gameObject.transform.FindChild(ChildName).gameObject;
		child.SetActive(false);
		yield break;
	}

	public void Finish(GameObject gameObject, bool interrupted)
	{
	}
}
