using UnityEngine;

/// <summary>
/// Endless mode's move to the next section: after a short delay the player walks on by himself,
/// without waiting for the next button.
/// </summary>
public class LevelFlowEndlessNextSection : LevelFlowNextSection
{
	public float delay;
	private PlayerController player;
	private float elapsed;
	private bool waiting;

	public LevelFlowEndlessNextSection(ProgressToNextSection nextButton, GameObject outroBack, GameObject outroForward, GameObject introNext, PlayerController player)
		: base(nextButton, outroBack, outroForward, introNext)
	{
		this.player = player;
	}

	public override void Start()
	{
		waiting = true;
	}

	public override void Update(float deltaTime)
	{
		if (!waiting)
		{
			return;
		}
		elapsed += deltaTime;
		if (elapsed >= delay)
		{
			waiting = false;
			nextButton = null;
			OnProgress();
		}
	}

	public override void Cancel()
	{
		waiting = false;
	}
}
