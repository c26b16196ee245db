/// <summary>
/// The mixer-based animation layers that things can be played on.
/// In the playmaker scene, these are generated automatically based on order of declaration.
/// </summary>
public enum AnimationLayer
{
	/// <summary>
	/// Used when the character is standing idle.
	/// </summary>
	IdleMovement = 0,

	/// <summary>
	/// Used when the character is moving around.
	/// </summary>
	DefaultMovement = 1,

	/// <summary>
	/// Used for all attacks and dodges.
	/// </summary>
	Combat = 2,

	/// <summary>
	/// Used for all player cinematics that involve movement.
	/// </summary>
	CinematicMovement = 3,

	/// <summary>
	/// Used for all player cinematics that involve movement.
	/// </summary>
	CinematicCamera = 4
}
