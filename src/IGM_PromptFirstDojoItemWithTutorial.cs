/*
 * Sends OnClick to the dojo tutorial jump button; returns false when no such button is in the
 * scene.
 */
using UnityEngine;

public class IGM_PromptFirstDojoItemWithTutorial : IGMActionEvent
{
	public CustomisationMgr.DojoSkillData.SkillType skillType = CustomisationMgr.DojoSkillData.SkillType.NONE;

    public override bool Execute()
    {
		GameObject tutorialButton = GameObject.Find("Button_JumpToDojoTutorial");
		if (tutorialButton != null)
		{
			tutorialButton.SendMessage("OnClick");
			return true;
		}
		else
		{
			return false;
		}
	}
}
