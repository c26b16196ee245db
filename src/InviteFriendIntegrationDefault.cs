/*
 * Fallback integration that reports email and SMS as unavailable and ignores compose and dispose
 * calls.
 */
using UnityEngine;


class InviteFriendIntegrationDefault : IInviteFriendIntegration {
	
	public bool IsEmailAvailable () {
		return false;
	}
	
	public bool IsSMSAvailable () {
		return false;
	}
	
	public void StartComposeEmail (string subject, string body, bool isHTML) {
	}
	
	public void StartComposeSMS (string message) {
	}
	
	public void Dispose () {
	}
}
