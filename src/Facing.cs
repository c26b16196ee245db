/// <summary>
/// Indicates the direction an object is facing horizontally or
/// the directionan attack should go to hit the other character.
/// </summary>
public enum Facing
{
	/// <summary>
	/// To the right.
	/// </summary>
	Right = 0,

	/// <summary>
	/// To the left.
	/// </summary>
	Left = 1,

	/// <summary>
	/// Since the character cannot decide, no direction is taken.
	/// </summary>
	Undecided = 2,

	/// <summary>
	/// Unknown means an error occured.
	/// </summary>
	Unknown = 3
}
