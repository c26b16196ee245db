/*
 * Applies the gold and coin discounts to the dojo entry of the given skill type, then presses the
 * character button. Returns false before discounting when CustomisationCentral is missing, and
 * false after discounting when the button is missing.
 */
using UnityEngine;

public class IGM_PromptNextDojoItemWithDiscount : IGMActionEvent
{
	public CustomisationMgr.DojoSkillData.SkillType skillType;
	public float coinsDiscount;
	public float goldDiscount;

    public override bool Execute()
    {
		GameObject customisationCentral = GameObject.Find("CustomisationCentral");
		if (!customisationCentral)
		{
			return false;
		}

		FrontendDojoMediator dojoMediator = FrontendDojoMediator.GetFromCustomisationCentral();
		dojoMediator.ApplyDiscount(skillType, goldDiscount, coinsDiscount);

		GameObject characterButton = GameObject.Find("Button_JumpToCharacter");
		if (characterButton)
		{
			characterButton.SendMessage("OnClick");
			return true;
		}
		else
		{
			return false;
		}
	}
}
