/*
 * Removes every copy of Tag from the object's tags component, creating that component if it is
 * missing, then waits one frame. Finish does nothing.
 */
using System.Collections;
using UnityEngine;

public class RemoveCharacterTag : ScriptableObject, ActionInterface<GameObject>
{
	[ObjectAsType("Parameters/Names/CharacterTags")]
	public CharacterTag Tag;

	public IEnumerator Run(GameObject gameObject)
	{
		CharacterTagsComponent tagsComp = gameObject.GetOrCreateComponent<CharacterTagsComponent>();
		tagsComp.RemoveTagAll(Tag);
		yield return null;
	}

	public void Finish(GameObject gameObject, bool interrupted)
	{
	}
}
