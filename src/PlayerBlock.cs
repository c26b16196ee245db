using UnityEngine;

/// <summary>
/// Keeps the local player on the side of this object where it first was
/// </summary>
public class PlayerBlock : MonoBehaviour
{
	public enum Side
	{
		Unknown,
		Left,
		Right
	}
	
	public float Width = 1f;
	public Side playerSide = Side.Unknown;

	/// <summary>
	/// Starts disabled so that only an Enable action turns blocking on.
	/// </summary>
	void Awake()
	{
		enabled = false;
	}
	
	void Update()
	{
		PlayerController playerControl = PlayerController.LocalPlayer;
		if( playerControl == null )
			return;
		
		// Store the side we are on on first start...
		if( playerSide == Side.Unknown )
		{
			// A player exactly at this x counts as Right.
			playerSide = playerControl.transform.position.x < transform.position.x ? Side.Left : Side.Right;
		}
		
		// Respect the user side...
		if( playerSide == Side.Left )
		{
			// Clamps the player to at most Width units left of this object, e.g. block at 10,
			// Width 1 keeps x at or below 9.
			playerControl.transform.SetX( Mathf.Min(playerControl.transform.position.x, transform.position.x-Width) );
		}
		if( playerSide == Side.Right )
		{
			playerControl.transform.SetX( Mathf.Max(playerControl.transform.position.x, transform.position.x+Width) );
		}
	}
}
