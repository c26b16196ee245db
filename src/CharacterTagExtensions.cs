/// <summary>
/// Extension helpers for testing, adding and removing fixed character tags on a GameObject. Unlike
/// the tag actions, they never create a CharacterTagsComponent. Without one, HasCharacterTag
/// returns false, and AddCharacterTag and RemoveCharacterTag do nothing.
/// </summary>
public static class CharacterTagExtensions
{
	public static bool HasCharacterTag(this UnityEngine.GameObject gameObject, CharacterTag.Fixed fixedValue)
	{
		CharacterTagsComponent characterTagsComponent = gameObject.GetComponent<CharacterTagsComponent>();
		return (characterTagsComponent == null) ? false : characterTagsComponent.HasTag(fixedValue);
	}

	public static void AddCharacterTag(this UnityEngine.GameObject gameObject, CharacterTag.Fixed fixedValue)
	{
		CharacterTagsComponent characterTagsComponent = gameObject.GetComponent<CharacterTagsComponent>();
		if (characterTagsComponent != null)
		{
			characterTagsComponent.AddTag(fixedValue);
		}
	}

	public static void RemoveCharacterTag(this UnityEngine.GameObject gameObject, CharacterTag.Fixed fixedValue)
	{
		CharacterTagsComponent characterTagsComponent = gameObject.GetComponent<CharacterTagsComponent>();
		if (characterTagsComponent != null)
		{
			characterTagsComponent.RemoveTag(fixedValue);
		}
	}
}
