/*
 * Keeps a character's tags in two lists: tag assets in Tags and bare Fixed values in m_FixedTags.
 * A lookup by asset also succeeds through that asset's FixedValue.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tags a character carries. A tag may be carried more than once.
/// </summary>
public class CharacterTagsComponent : MonoBehaviour
{
	public List<CharacterTag> Tags = new List<CharacterTag>();
	private List<CharacterTag.Fixed> m_FixedTags = new List<CharacterTag.Fixed>();

	public bool HasTag(CharacterTag tag)
	{
		// A Fixed-backed asset counts as carried when any carried asset or bare value has the same
		// FixedValue.
		return Tags.Contains(tag) || (tag != null && tag.FixedValue != CharacterTag.Fixed.None && HasTag(tag.FixedValue));
	}

	public bool HasTag(CharacterTag.Fixed tag)
	{
		return m_FixedTags.Contains(tag) || Tags.Exists(t => t != null && t.FixedValue == tag);
	}

	public void AddTag(CharacterTag tag) { Tags.Add(tag); }
	public void AddTag(CharacterTag.Fixed tag) { m_FixedTags.Add(tag); }
	/// <summary>
	/// Remove takes off one copy only; RemoveTagAll takes off every copy.
	/// </summary>
	public void RemoveTag(CharacterTag tag) { Tags.Remove(tag); }
	public void RemoveTag(CharacterTag.Fixed tag) { m_FixedTags.Remove(tag); }

	public void AddTagUnique(CharacterTag tag)
	{
		if (!Tags.Contains(tag))
		{
			Tags.Add(tag);
		}
	}

	public void RemoveTagAll(CharacterTag tag)
	{
		Tags.RemoveAll(t => t == tag);
	}
}
