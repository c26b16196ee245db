/// <summary>
/// A delay used during the tutorial; it waits while a tutorial prompt pauses the game.
/// </summary>
public class LevelFlowTutorialDelay : LevelFlowDelay
{
	public LevelFlowTutorialDelay(float duration) : base(duration) { }

	public override void Update(float deltaTime)
	{
		if (UnityEngine.Time.timeScale > 0f)
		{
			base.Update(deltaTime);
		}
	}
}
