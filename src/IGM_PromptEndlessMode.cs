using UnityEngine;

public class IGM_PromptEndlessMode : IGMActionEvent
{
	public int StaminaDiscount = 0;
	
    /// <summary>
    /// A StaminaDiscount of zero or less applies no discount. The IDs are refreshed before the
    /// level loads.
    /// </summary>
    public override bool Execute()
    {
		AnalyticsSubmitter.UpdateItemSwrveIDs();           //Having to do this here because the initial construction happens prior to initialisation which is ultra not-cool
		AnalyticsSubmitter.UpdatePerkSwrveIDs();
		AnalyticsSubmitter.UpdateDojoSwrveIDs();

		if (StaminaDiscount > 0)
		{
			StaminaBridge.Instance.ApplyStaminaDiscount(StaminaDiscount);
		}
		LevelManager.Instance.LoadLevel(0, 0, 0, true);
		return true;
	}
}
