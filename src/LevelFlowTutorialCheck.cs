using UnityEngine;

/// <summary>
/// Registers a tutorial event check with the AI coordinator's tutorial monitor.
/// </summary>
public class LevelFlowTutorialCheck : LevelFlow
{
	private ScriptableObject eventChecker;

	public LevelFlowTutorialCheck(ScriptableObject eventChecker)
	{
		this.eventChecker = eventChecker;
	}

	public override void Start()
	{
		SingletonBehaviour<AICoordinator>.Instance.AddTutorialEvent(eventChecker);
		Complete();
	}
}
