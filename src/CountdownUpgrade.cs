/// <summary>
/// A temporary upgrade that runs for a number of in-level seconds; it is never saved.
/// </summary>
public class CountdownUpgrade : CustomisationPlayer.TemporaryUpgrade
{
	public float secondsRemaining;
}
