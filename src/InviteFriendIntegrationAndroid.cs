/*
 * Android invite-friend integration that opens the email and SMS composers through EtceteraAndroid
 * and logs each request with NTExtensions.LogTime.
 */
using UnityEngine;


class InviteFriendIntegrationAndroid : IInviteFriendIntegration {
	
	public bool IsEmailAvailable () {
		// email composer on android works like magic intent, works every time
		return true;
	}
	
	public bool IsSMSAvailable () {
		// SMS availability comes from the plugin, whereas email always reports true.
		return EtceteraAndroid.isSMSComposerAvailable();
	}
	
	public void StartComposeEmail (string subject, string body, bool isHTML) {
		NTExtensions.LogTime("Opening mail composer with subject: " + subject);
		EtceteraAndroid.showEmailComposer(string.Empty, subject, body, isHTML);
	}
	
	public void StartComposeSMS (string message) {
		NTExtensions.LogTime("Opening SMS composer with message: " + message);
		EtceteraAndroid.showSMSComposer(message);
	}
	
	public void Dispose () {
		
	}
}
