/*
 * Applies StaminaDiscount only when it is positive, then loads level 0, 0, 0 with the final flag
 * set to true.
 */
using UnityEngine;

public class IGM_PromptEndlessModeFromMap : IGMActionEvent
{
	public int StaminaDiscount;
	
	public override bool Execute()
	{
		if (StaminaDiscount > 0)
		{
			StaminaBridge.Instance.ApplyStaminaDiscount(StaminaDiscount);
		}
		
		LevelManager.Instance.LoadLevel(0, 0, 0, true);
		
		return true;
	}
}
