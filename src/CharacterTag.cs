using UnityEngine;

/// <summary>
/// A tag a character can carry. A tag asset may stand for one of the Fixed tags the code tests.
/// </summary>
public class CharacterTag : ScriptableObject
{
	public enum Fixed
	{
		None,
		MultiTarget
	}

	public Fixed FixedValue = Fixed.None;
}
