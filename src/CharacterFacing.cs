using UnityEngine;

/// <summary>
/// The side a character faces. Setting it turns the object to that side.
/// </summary>
public class CharacterFacing : MonoBehaviour
{
	private Facing m_Facing = Facing.Right;

	public Facing CurrentFacing
	{
		get { return m_Facing; }
		set
		{
			m_Facing = value;
			transform.rotation = Quaternion.Euler(0f, value == Facing.Left ? 270f : 90f, 0f);
		}
	}

	/// <summary>
	/// Faces the character towards the given x.
	/// </summary>
	public void FaceTowards(float x)
	{
		if (x != transform.position.x)
		{
			CurrentFacing = x < transform.position.x ? Facing.Left : Facing.Right;
		}
	}
}
