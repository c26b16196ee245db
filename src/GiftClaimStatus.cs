/// <summary>
/// Is the Omni Supply secret gift claimed?
/// </summary>
public enum GiftClaimStatus
{
	/// <summary>
	/// The box with the secret Omni Supplies gift in it is no longer available.
	/// </summary>
	Unavailable = 0,

	/// <summary>
	/// The box with the secret Omni Supplies gift in it is available to be unboxed.
	/// </summary>
	Unclaimed = 1,

	/// <summary>
	/// The box with the secret Omni Supplies gift in it is currently unboxing.
	/// </summary>
	Claiming = 2
}
