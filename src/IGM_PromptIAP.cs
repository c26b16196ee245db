/*
 * Sends OnClick to the funds button object; returns false when the object is missing.
 */
using UnityEngine;

public class IGM_PromptIAP : IGMActionEvent
{
    public override bool Execute()
    {
		GameObject igmPromptIAP = GameObject.Find("To_Funds_Root");
		if (igmPromptIAP)
		{
			igmPromptIAP.SendMessage("OnClick");
			return true;
		}
		else
		{
			return false;
		}
	}
}
