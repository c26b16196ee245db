using System;

/// <summary>
/// Invites by email or SMS through the device's composers.
/// </summary>
public interface IInviteFriendIntegration : IDisposable
{
	bool IsEmailAvailable();
	bool IsSMSAvailable();
	void StartComposeEmail(string subject, string body, bool isHTML);
	void StartComposeSMS(string message);
}
