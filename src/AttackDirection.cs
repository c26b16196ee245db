/// <summary>
/// Direction an attack moves. Generally Forward, Backward, or InBetween.
/// </summary>
public enum AttackDirection
{
	/// <summary>
	/// Forward attacks, like Punch.
	/// </summary>
	Forward = 0,

	/// <summary>
	/// Backward attacks, like CupPull.
	/// </summary>
	Backward = 1,

	/// <summary>
	/// InBetween attacks, like Cheekupper or Uppercut.
	/// </summary>
	InBetween = 2,

	/// <summary>
	/// Something unknown? I don't know.
	/// </summary>
	Unknown = 3
}
