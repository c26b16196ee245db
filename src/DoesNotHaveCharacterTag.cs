/*
 * A condition that holds when the object's tags lack Tag. If the object has no tags component, one
 * is created first.
 */
using UnityEngine;

public class DoesNotHaveCharacterTag : ScriptableObject, ConditionInterface<GameObject>
{
	[ObjectAsType("Parameters/Names/CharacterTags")]
	public CharacterTag Tag;

	public bool IsValid(GameObject go)
	{
		CharacterTagsComponent orCreateComponent = go.GetOrCreateComponent<CharacterTagsComponent>();
		return !orCreateComponent.HasTag(Tag);
	}
}
