/*
 * Attaches as a progress saver component and keeps the factory that created it.
 */
using UnityEngine;

public class ProgressSaverFacebook : MonoBehaviour, ProgressSaverInterface
{
    private ProgressSaverFacebookFactory parameters;
    private static string floorCompletePostURL = "http://progress-pages.example/Floor{3}Tower{2}District{1}.htm";
	private static string PublishActionPermission = "publish_actions";
	
    public void Init(ProgressSaverFacebookFactory inParams)
    {
        parameters = inParams;
    }
    
    public void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
    {
    }

    public void SaveProgress( int city, int district, int tower, int floor )
    {
    }
    
    /// <summary>
    /// A non-null error is logged as a warning through NTExtensions; this method does not read
    /// result.
    /// </summary>
    private void saveCompleteHandler(string error, object result)
    {
        if (error != null)
        {
            NTExtensions.LogWarningTime(error);
            return;
        }
    }
}
