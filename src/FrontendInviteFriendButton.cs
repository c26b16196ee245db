/*
 * Enables the email and SMS invite buttons only when the invite proxy reports that channel
 * available. Public methods send localized invite text through Facebook, email or SMS.
 */
using UnityEngine;

public class FrontendInviteFriendButton : MonoBehaviour
{

	public enum InviteMode { Facebook, Email, Sms }
	public InviteMode Mode;

	void OnEnable()
	{
		switch (Mode)
		{
			// Facebook mode, and any value outside the enum, leave the button's enabled state as
			// it was.
			default:
			case InviteMode.Facebook:
				break;
			case InviteMode.Email:
				this.GetComponent<UIButton>().isEnabled = InviteFriendProxy.Instance.IsEmailAvailable();
				break;
			case InviteMode.Sms:
				this.GetComponent<UIButton>().isEnabled = InviteFriendProxy.Instance.IsSMSAvailable();
				break;
		}
	}

	public void InviteViaFacebook()
	{
		// Both texts come from localization keys, so wording changes belong in the localization
		// data.
		string inviteTitle = Localization.instance.Get("ShareWithFriend_Facebook_Title");
		string inviteMessage = Localization.instance.Get("ShareWithFriend_Facebook_Message");

		// Passes null as the third argument to the share call.
		FacebookProxy.Instance.StartShareWithFriends(inviteTitle, inviteMessage, null);
	}

	public void InviteViaEmail()
	{
		string inviteEmail = Localization.instance.Get("ShareWithFriend_Email_Subject");
		string inviteBody = Localization.instance.Get("ShareWithFriend_Email_Body");

		InviteFriendProxy.Instance.StartComposeEmail(inviteEmail, inviteBody, false);
	}

	public void InviteViaSms()
	{
		// SMS uses a single localized message and has no subject.
		string inviteMessage = Localization.instance.Get("ShareWithFriend_Sms_Message");

		InviteFriendProxy.Instance.StartComposeSMS(inviteMessage);
	}

}
