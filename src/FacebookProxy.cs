using UnityEngine;
using System;
using Facebook;

/// <summary>
/// Singleton class, which proxies all needed access to the Facebook features
/// that we use. The calls are forwarded to a lazily created mobile integration.
/// 
/// How to use: 
/// Call the methods that you need access to on the FacebookProxy.Instance singleton object,
/// which is created on first access. 
///    For instance: 
///    
///    FacebookProxy.Instance.StartExplicitLogin();
/// </summary>

public class FacebookProxy : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// The permission name used for publishing, passed to the permission requests.
	/// </summary>
	public const string PublishPermission = "publish_actions";
	
    private static FacebookProxy instance = null;
    /// <summary>
    /// Lazily creates a hidden GameObject that carries the component and survives scene loads.
    /// </summary>
    public static FacebookProxy Instance
    {
        get
        {
            if (instance != null)
                return instance;

            // Any FacebookProxy already placed in a scene is not found here, so a second instance
            // may be created.
            instance = new GameObject(
                String.Format("_singleton_{0}", typeof(FacebookProxy).Name),
                typeof(FacebookProxy)).GetComponent<FacebookProxy>();

            DontDestroyOnLoad(instance);			
            return instance;
        }
    }


    static private IFacebookIntegration integration;
    /// <summary>
    /// Set by the callback handed to FacebookMobileIntegration, and never set back to false.
    /// </summary>
    static private bool FacebookInitReceived = false;

    /// <summary>
    /// Returns true if the integration object is ready to be used. This requires
    /// that the SDK has been compeltely initialized, which can take some frames.
    /// </summary>
    public static bool IsIntegrationReady
    {
        get { return FacebookInitReceived; }
    }

    /// <summary>
    /// Returns true if a user is logged in via the integration.
    /// </summary>
    public bool IsLoggedIn
    {
        // Reading Integration creates the integration if it does not exist yet, so this check also
        // starts SDK setup.
        get { return Integration == null ? false : Integration.IsLoggedIn; }
    }

    /// <summary>
    /// A read only property which returns the access token which should be used to
    /// speak to the Facebook Graph API, or null when not logged in.
    /// </summary>
    public string AccessToken
    {
        get { return IsLoggedIn ? Integration.AccessToken : null; }
    }

    /// <summary>
    /// A read-only property which returns the current logged in Facebook user ID,
    /// or null when not logged in.
    /// </summary>
    public string UserId
    {
        get { return IsLoggedIn ? Integration.UserId : null; }
    }

    /// <summary>
    /// Starts an explicit log in to Facebook.
    /// </summary>
    /// <param name="onCompleted">null OR a delegate that returns a bool signifying comletion and a string
    /// with the error or null if a sucess occured.</param>
    public void StartExplicitLogin(Action<bool, string> onCompleted = null)
    {
        // The Integration getter never returns null in the shown code, so these guards only matter
        // if CreateIntegration changes.
        if (Integration != null)
            Integration.StartExplicitLogin(onCompleted);
    }

    public void StartExplicitLogout(Action<bool, string> onCompleted = null)
    {
        if (Integration != null)
            Integration.StartExplicitLogout(onCompleted);
    }

    /// <summary>
    /// Starts a soft permission check on a session which we do not know if the user is logged into or not.
    /// </summary>
    /// <param name="permissions">An array of string unique names of the wanted permissions.</param>
    /// <param name="onCompleted">Function called with a status bool and a resulting string.</param>
    public void StartSoftPermissionCheck(string[] permissions, Action<bool, string> onCompleted = null)
    {
        if (Integration != null)
            Integration.StartSoftPermissionCheck(permissions, onCompleted);
    }

    /// <summary>
    /// Requests the listed permissions.
    /// </summary>
    /// <param name="permissions">An array of string unique names of the wanted permissions.</param>
    /// <param name="onCompleted">Function called with a status bool and a resulting string.</param>
    public void StartRequestPermissions(string[] permissions, Action<bool, string> onCompleted = null)
    {
        if (Integration != null)
            Integration.StartRequestPermissions(permissions, onCompleted);
    }

    /// <summary>
    /// Starts a request to post a link with a comment text to the logged in users feed.
    /// </summary>
    /// <param name="message">Message text (the comment in a facebook.com feed)</param>
    /// <param name="link">An URL string</param>
    /// <param name="caption">Sub-title for the link</param>
    /// <param name="title">Title for the link</param>
    /// <param name="onCompleted">Delegate from pair of booleans(success) and string(description) called with status when done</param>
    public void StartPostLinkText(string message, string link, string caption, string title, Action<bool, string> onCompleted = null)
    {
        if (Integration != null)
            Integration.StartPostLinkText(message, link, caption, title, onCompleted);
    }

    /// <summary>
    /// Starts a request for sharing the game with friends.
    /// </summary>
    /// <param name="title"></param>
    /// <param name="message"></param>
    /// <param name="onCompleted"></param>
    public void StartShareWithFriends(string title, string message, Action<bool, string> onCompleted = null)
    {
        if (Integration != null)
            Integration.StartShareWithFriends(title, message, onCompleted);
    }

    /// <summary>
    /// See 'StartShareWithFriends()' but this version allows for specifying friends to share to
    /// </summary>
    /// <param name="title"></param>
    /// <param name="message"></param>
    /// <param name="to"></param>
    /// <param name="onCompleted"></param>
    public void StartShareWithFriends(string title, string message, string[] to, Action<bool, string> onCompleted = null)
    {
        if (Integration != null)
            Integration.StartShareWithFriends(title, message, to, onCompleted);
    }

    public void StartGetProfileData(string subSection, string[] fields, Action<System.Collections.IDictionary> onCompleted)
    {
        if (Integration != null)
            Integration.StartGetProfileData(subSection, fields, onCompleted);
    }

    public void StartGetProfilePicture(string userId, string pictureType, Action<Texture2D> onCompleted)
    {
        if (Integration != null)
            Integration.StartGetProfilePicture(userId, pictureType, onCompleted);
    }

    /// <summary>
    /// Posts a custom named action on an object to the logged in users Facebook profile.
    /// </summary>
    /// <param name="action">The name of your action, as defined on Facebook</param>
    /// <param name="objectType"></param>
    /// <param name="objectURL"></param>
    /// <param name="explicitShare"></param>
    /// <param name="extraParams">Extra key/value pairs sent along with the action</param>
    /// <param name="onCompleted"></param>
    public void StartPostAction(string action, string objectType, string objectURL, bool explicitShare = false, System.Collections.Generic.Dictionary<string, string> extraParams = null, SocialMediaJobQueue.JobCompleteHandler onCompleted = null)
    {
        if (Integration != null)
            Integration.StartPostAction(action, objectType, objectURL, explicitShare, extraParams, onCompleted);
    }

    /// <summary>
    /// See StartPostAction() above, this version posts the action without an object.
    /// </summary>
    /// <param name="action"></param>
    /// <param name="explicitShare"></param>
    /// <param name="extraParams"></param>
    /// <param name="onCompleted"></param>
    public void StartPostAction(string action, bool explicitShare = false, System.Collections.Generic.Dictionary<string, string> extraParams = null, SocialMediaJobQueue.JobCompleteHandler onCompleted = null)
    {
        if (Integration != null)
            Integration.StartPostAction(action, explicitShare, extraParams, onCompleted);
    }

    /// <summary>
    /// Publishes the install of the game to Facebook
    /// </summary>
    /// <param name="onCompleted"></param>
    public void StartPublishInstall(Action<bool, string> onCompleted)
    {
        if (Integration != null)
            Integration.StartPublishInstall(onCompleted);
    }

	/// <summary>
	/// Forwards the per-frame tick so the integration can run its queued work.
	/// </summary>
	public void Update()
	{
        if (Integration != null)
            Integration.Update();
	}

    void OnApplicationQuit()
    {
        // Uses the field, not the property, so quitting does not create an integration just to
        // dispose it.
        if (integration != null)
        {
            integration.Dispose();
            integration = null;
        }
    }

    static IFacebookIntegration Integration
    {
        get
        {
            if (integration == null)
                integration = CreateIntegration();

            return integration;
        }
    }

    static IFacebookIntegration CreateIntegration()
    {
        IFacebookIntegration res = null;

        // The callback marks the SDK as ready once initialisation finishes, which can take several
        // frames.
        res = new FacebookMobileIntegration(() => FacebookInitReceived = true);

        return res;
    }
}
