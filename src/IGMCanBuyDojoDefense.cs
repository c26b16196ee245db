/*
 * Condition true on floor completion when the next dojo defense increase can be bought.
 */
using UnityEngine;

public class IGMCanBuyDojoDefense : IGMCondition
{
	public IGMCanBuyDojoDefense()
	{
	}

	public override void OnFloorComplete()
	{
		BaseDoFloorUpdate(IGMUtils.CanBuyNextDojoIncrease(CustomisationMgr.DojoSkillData.SkillType.Defense));
	}
}
