/// <summary>
/// Where the player stands in the level progression.
/// </summary>
public enum EProgressionStatus
{
	/// <summary>
	/// The explicit values keep each member's integer fixed even if members are reordered.
	/// </summary>
	JustStarted = 0,
	CompletedFloor = 1,
	CompletedTower = 2,
	CompletedDistrict = 3,
	JustFailed = 4,
	PromptingEndless = 5,
	PromptingEndlessPerks = 6
}
