/*
 * Passes only when GetCurrentSkill succeeds for skillType and reports curUpTo 1 with curUpDot 0; a
 * missing player or a failed lookup fails.
 */
using UnityEngine;


public class IGM_CanBuyFirstUpgrade : IGMConditionEvent
{
	public CustomisationMgr.DojoSkillData.SkillType skillType;
	
	public override bool Evaluate(GameObject owner)
	{
		CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();	
		int curUpTo, curUpDot;
		
		if (player != null && player.GetCurrentSkill(out curUpTo, out curUpDot, skillType))
		{
			return (curUpTo == 1 && curUpDot == 0);
		}
		
		return false;
	}
}
