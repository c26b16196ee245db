/*
 * Adds Tag to the object's tags component, creating that component if it is missing, and then
 * waits one frame. Finish removes every copy of Tag only when Temporarily is set, undoing the add.
 */
using System.Collections;
using UnityEngine;

public class AddCharacterTag : ScriptableObject, ActionInterface<GameObject>
{
	[ObjectAsType("Parameters/Names/CharacterTags")]
	public CharacterTag Tag;

	public bool Temporarily;

	public IEnumerator Run(GameObject gameObject)
	{
		CharacterTagsComponent tagsComp = gameObject.GetOrCreateComponent<CharacterTagsComponent>();
		tagsComp.AddTagUnique(Tag);
		yield return null;
	}

	public void Finish(GameObject gameObject, bool interrupted)
	{
		// RemoveTagAll clears every copy, including any that existed before Run added it.
		if (Temporarily)
		{
			CharacterTagsComponent tagsComp = gameObject.GetOrCreateComponent<CharacterTagsComponent>();
			tagsComp.RemoveTagAll(Tag);
		}
	}
}
