/*
 * Passes when the dojo mediator reports the configured skillType as totally maxed, and fails early
 * when no CustomisationCentral object is in the scene.
 */
using UnityEngine;


public class IGM_HasAllUpgrades : IGMConditionEvent
{
	public CustomisationMgr.DojoSkillData.SkillType skillType;
	
	public override bool Evaluate(GameObject owner)
	{
		GameObject co = GameObject.Find("CustomisationCentral");
		
		if (co == null)
			return false;
		
		CustomisationPlayer player = 
            CustomisationPlayer.GetPersistentInstance();
		FrontendDojoMediator frontendMediator = 
            FrontendDojoMediator.GetFromCustomisationCentral();
		
		return frontendMediator.IsTotallyMaxed(skillType);
	}
}
