/*
 * When the attached object is clicked while the component is enabled, it decides whether the
 * player may proceed based on stamina or the first-twenty-minutes rule. It then arms the delay of
 * every success action or every failure action. Update fires each action once its delay reports
 * triggered, so actions run on later frames, not inside the click.
 */
using UnityEngine;

public class FrontendStaminaConditionAction : MonoBehaviour
{
	public UIPanel	staminaFailPanel;
	public NeededAction[] onSuccess	=	new NeededAction[0];
	public NeededAction[] onFailure	=	new NeededAction[0];
	
	void	OnClick()
	{
		if (enabled)
		{
			if (staminaFailPanel != null)
			{
				// The panel is handed to StaminaBridge before the check, so a failing check can
				// use it.
				StaminaBridge.Instance.SetStaminaFailPanel(staminaFailPanel);
			}
			
			CustomisationPlayer myPlayer=CustomisationPlayer.GetPersistentInstance();
			
			
			// Unlike FrontendStaminaChecker.HasEnoughStamina, this passes whether the last visited
			// tower level is endless, and it ignores infinite stamina.
			bool shouldProceed	=	StaminaBridge.Instance == null
				|| StaminaBridge.Instance.HasEnoughStamina(LevelManager.Instance.LastTowerVisitedLevel.IsEndless)
				|| (!myPlayer.HasCompletedFirstTwentyMinutes && LevelManager.Instance.CurrentGameMode != Mode.Arcade);
			
			if (shouldProceed)
			{
				
				foreach (NeededAction success in onSuccess)
				{
					success.delay.Set();
				}
			}
			else
			{
				foreach (NeededAction failure in onFailure)
				{
					failure.delay.Set();
				}
			}
		}
		
	}
	
	void	Update()
	{
		foreach (NeededAction success in onSuccess)
		{
			if (success.delay.IsTriggered())
			{
				success.Trigger();
			}
		}
		foreach (NeededAction failure in onFailure)
		{
			if (failure.delay.IsTriggered())
			{
				failure.Trigger();
			}
		}
	}
}
