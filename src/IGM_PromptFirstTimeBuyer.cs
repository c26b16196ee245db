/*
 * Opens the first-time buyer screen by sending OnClick to its button; returns false if it is
 * absent.
 */
using UnityEngine;

public class IGM_PromptFirstTimeBuyer : IGMActionEvent
{
    public override bool Execute()
    {
		GameObject firstTimeBuyerButton = GameObject.Find("To_FirstTimeBuyer");
		if (firstTimeBuyerButton != null)
		{
			firstTimeBuyerButton.SendMessage("OnClick");
			return true;
		}
		else
		{
			return false;
		}
	}
}
