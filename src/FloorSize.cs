/// <summary>
/// Called Small, Medium, or Large.
/// </summary>
public enum FloorSize
{
	/// <summary>
	/// The values ascend from zero, so comparing them as numbers orders Small, Medium, Large.
	/// </summary>
	Small = 0,
	Medium = 1,
	Large = 2
}
