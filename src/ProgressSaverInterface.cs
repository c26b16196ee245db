/// <summary>
/// Sends the local player's progress to the progress service.
/// </summary>
public interface ProgressSaverInterface
{
	void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer);
}
