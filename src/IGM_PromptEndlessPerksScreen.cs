/*
 * Sets the latest level data to 0, 0, 0 and asks the level manager for the endless perks prompt.
 * Finish then presses the endless-perks button by sending it OnClick. Finish must wait until the
 * map is loaded so the button lookup can find it, and the discount is recorded before the
 * simulated click.
 */
using System;
using UnityEngine;

public class IGM_PromptEndlessPerksScreen : IGMActionEvent
{
	public string perkUniqueID;
	public float discount;
	
	public override bool Execute()
	{
		LevelManager.Instance.SetLatestLevelData(0, 0, 0, true);
		LevelManager.Instance.PromptEndlessModePerks();
		// Finish runs as the map load callback, or directly if the map screen is already open.
		if (Application.loadedLevelName != "MapScreen")
		{
            LevelManager.Instance.LoadMapScreen(new Action(Finish));
		}
		else
		{
			Finish();
		}
		
		return true;
	}
	
	private void Finish()
	{
		CustomisationPlayer playerData = CustomisationPlayer.GetPersistentInstance();
		FrontendPerkDiscountContainer discountContainer = playerData.GetPerkDiscountContainer();
		
		GameObject endlessPerksButton = GameObject.Find("To_Pick_Perks_Endless_Promotion");
		if (endlessPerksButton != null)
		{
			// Zero means no discount. The discount is stored only when the button was found.
			if (discount != 0)
			{
				discountContainer.AddDiscount(perkUniqueID, discount);
			}
			
			endlessPerksButton.SendMessage("OnClick");
		}
	}
}
