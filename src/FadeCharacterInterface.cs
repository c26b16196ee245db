/// <summary>
/// Basic interface that allows a character to fade.
/// Used for BarricadeFade.
/// </summary>
public interface FadeCharacterInterface
{
	/// <summary>
	/// Begins fade.
	/// </summary>
	void StartFadeOut();
}
