/// <summary>
/// Plays the level's intro cinematic and completes when it has finished.
/// </summary>
public class LevelFlowIntroCinematic : LevelFlow
{
	private PlayCinematicShot cinematic;

	public LevelFlowIntroCinematic(PlayCinematicShot cinematic)
	{
		this.cinematic = cinematic;
	}

	public override void Start()
	{
		cinematic.enabled = true;
	}

	public void OnCinematicComplete()
	{
		cinematic.Finished -= OnCinematicComplete;
		Complete();
	}

	public override void Cancel()
	{
		cinematic.Finished -= OnCinematicComplete;
	}
}
