using UnityEngine;

/// <summary>
/// Between sections: waits for the results screen's next button, plays the outro cinematic (forward
/// when the player walks on), ends the section and plays the next section's intro cinematic.
/// </summary>
public class LevelFlowNextSection : LevelFlow
{
	protected ProgressToNextSection nextButton;
	protected GameObject outroBack;
	protected GameObject outroForward;
	protected GameObject introNext;

	public LevelFlowNextSection(ProgressToNextSection nextButton, GameObject outroBack, GameObject outroForward, GameObject introNext)
	{
		this.nextButton = nextButton;
		this.outroBack = outroBack;
		this.outroForward = outroForward;
		this.introNext = introNext;
	}

	public override void Start()
	{
		if (nextButton == null)
		{
			OnProgress();
			return;
		}
		nextButton.gameObject.SetActive(true);
		nextButton.Pressed += OnProgress;
	}

	protected void OnProgress()
	{
		if (nextButton != null)
		{
			nextButton.Pressed -= OnProgress;
			nextButton.gameObject.SetActive(false);
		}
		Play(outroForward);
		SingletonBehaviour<LevelManager>.Instance.EndSection();
		Play(introNext);
		Complete();
	}

	protected static void Play(GameObject cinematic)
	{
		if (cinematic != null)
		{
			Object.Instantiate(cinematic);
		}
	}

	public override void Cancel()
	{
		if (nextButton != null)
		{
			nextButton.Pressed -= OnProgress;
		}
	}
}
