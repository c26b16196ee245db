/// <summary>
/// Completes after the given number of seconds of level time.
/// </summary>
public class LevelFlowDelay : LevelFlow
{
	protected float duration;
	protected float elapsed;

	public LevelFlowDelay(float duration)
	{
		this.duration = duration;
	}

	public override void Update(float deltaTime)
	{
		elapsed += deltaTime;
		if (elapsed >= duration)
		{
			Complete();
		}
	}
}
