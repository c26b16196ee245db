using UnityEngine;

/// <summary>
/// The hero's XP bar: the fill runs up to the player's level plus progress to the next one, wrapping
/// at each level up, and tells its listeners once the shown value has caught up.
/// </summary>
public class FrontendCharacterProgressBar : MonoBehaviour
{
	public UISprite fillSprite;
	/// <summary>Levels filled per second.</summary>
	public float fillSpeed = 0.75f;

	public delegate void OnFillFinishDel();
	public OnFillFinishDel OnFillFinish;

	CustomisationPlayer playerInstance;
	FrontendRewardMediator myMediator;
	float shownProgress;

	void Start()
	{
		if (GameObject.Find("CustomisationCentral") != null)
		{
			myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
			if (myMediator != null)
			{
				myMediator.RegisterCharacterProgressBar(this);
			}
		}
		playerInstance = CustomisationPlayer.GetPersistentInstance();
		ShowProgress(GetPlayerProgress());
	}

	float GetPlayerProgress()
	{
		return playerInstance == null ? 0f : playerInstance.GetCurrentLevel() + playerInstance.GetPropToNextLevel();
	}

	/// <summary>A listener added when nothing is left to fill is told on the next frame.</summary>
	void Update()
	{
		float target = GetPlayerProgress();
		if (shownProgress != target)
		{
			bool skipping = myMediator != null && myMediator.IsSkipping();
			ShowProgress(skipping ? target : Mathf.MoveTowards(shownProgress, target, fillSpeed * Time.deltaTime));
		}
		if (shownProgress == target && OnFillFinish != null)
		{
			OnFillFinish();
		}
	}

	void ShowProgress(float progress)
	{
		shownProgress = progress;
		if (fillSprite != null)
		{
			fillSprite.fillAmount = progress - Mathf.Floor(progress);
		}
	}
}
