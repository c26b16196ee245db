/// <summary>
/// Called when an authentication request ends, successful or not; check HasValidCredentials.
/// </summary>
public delegate void AuthenticationFinishedDelegate(SocialUserIdentifier localPlayer);
