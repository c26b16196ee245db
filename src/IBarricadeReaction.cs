/// <summary>
/// Something that reacts when a barricade is hit.
/// </summary>
public interface IBarricadeReaction
{
	/// <summary>
	/// Plays the reaction.
	/// </summary>
	void PlayReaction();
}
