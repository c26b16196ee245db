/*
 * Simulates a click on the sign-in button through OnClick, and returns false when that button is
 * not found.
 */
using UnityEngine;

public class IGM_PromptLoginToFacebook : IGMActionEvent
{
	public override bool Execute()
	{
		GameObject signInButtonObj = GameObject.Find("Button_SignInToFacebook");
		if (signInButtonObj != null)
		{
			signInButtonObj.SendMessage("OnClick");
			return true;
		}
		
		return false;
	}
}
