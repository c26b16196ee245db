/*
 * Presses the invite-friends button by sending it OnClick, and returns false when that object is
 * not in the scene.
 */
using UnityEngine;

public class IGM_PromptInviteFriendsPanel : IGMActionEvent
{
	public override bool Execute ()
	{
		GameObject inviteFriendsButtonObj = GameObject.Find("Button_Invite_Friends");
		if (inviteFriendsButtonObj != null)
		{
			inviteFriendsButtonObj.SendMessage("OnClick");
			return true;
		}
		
		return false;
	}
}
