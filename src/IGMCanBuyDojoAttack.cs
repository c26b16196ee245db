/*
 * Condition true on floor completion when the next dojo attack increase can be bought.
 */
using UnityEngine;

public class IGMCanBuyDojoAttack : IGMCondition
{
	public IGMCanBuyDojoAttack()
	{
	}

	public override void OnFloorComplete()
	{
		BaseDoFloorUpdate(IGMUtils.CanBuyNextDojoIncrease(CustomisationMgr.DojoSkillData.SkillType.Attack));
	}
}
