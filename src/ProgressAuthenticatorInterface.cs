/// <summary>
/// Gets and holds credentials for the progress service. Updates is driven by the owner each frame.
/// </summary>
public interface ProgressAuthenticatorInterface
{
	bool HasValidCredentials { get; }
	IFriendProgressCredentials CurrentCredentials { get; }
	void ClearCredentials();
	void Authenticate(SocialUserIdentifier localPlayer, AuthenticationFinishedDelegate authenticationFinished);
	void Updates();
}
