/*
 * Owns one FacebookLoginHistory. Awake loads it, pausing or quitting saves it, and each public
 * method that changes a field saves at once. The read-only properties expose the stored flags.
 * LoggedIntoFacebook handles the first login differently from later ones: it records both dates
 * and starts a publish-install request.
 */
using System;
using UnityEngine;

public class PlayerFacebookStateContainer : MonoBehaviour
{
    private FacebookLoginHistory facebookLoginHistory = new FacebookLoginHistory();

    private static Action<bool, string> rv;

    public PlayerFacebookStateContainer()
    {

    }

    void Awake()
    {
        facebookLoginHistory.Load();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            facebookLoginHistory.Save();
        }
    }

    void OnApplicationQuit()
    {
        facebookLoginHistory.Save();
    }

    public bool HasBeenPromptedToLoginToFacebook
    {
        get { return facebookLoginHistory.HasBeenPromptedToLogInToFacebook; }
        private set { facebookLoginHistory.HasBeenPromptedToLogInToFacebook = value; }
    }

    public void SetPromptedToLoginToFacebook()
    {
        HasBeenPromptedToLoginToFacebook = true;
        facebookLoginHistory.Save();
    }

    public bool HasLoggedIntoFacebook
    {
        get { return facebookLoginHistory.HasEverLoggedInToFacebook; }
        private set { }
    }

    public bool HasBeenAwardedFacebookIncentive
    {
        get { return facebookLoginHistory.HasBeenAwardedFacebookIncentive; }
        private set { }
    }

    /// <summary>
    /// Whether this is the first login comes from the stored flag. After ClearFacebookLoginHistory,
    /// the next login counts as first again and sends another publish-install request.
    /// </summary>
    public void LoggedIntoFacebook()
    {
        bool isFirstLogin = !facebookLoginHistory.HasEverLoggedInToFacebook;

        if (isFirstLogin)
        {
            facebookLoginHistory.HasEverLoggedInToFacebook = true;
            facebookLoginHistory.FirstFacebookLogin = DateTime.Now;
            facebookLoginHistory.MostRecentFacebookLogin = DateTime.Now;

            // send publish install request to facebook
            FacebookProxy.Instance.StartPublishInstall((success, excuseMe) =>
            {
                NTExtensions.LogTime("Published installed success: " + success);
            });
        }
        else
        {
            facebookLoginHistory.MostRecentFacebookLogin = DateTime.Now;
        }
        facebookLoginHistory.Save();
    }

    public void AwardedFacebookLoginIncentive()
    {
        facebookLoginHistory.HasBeenAwardedFacebookIncentive = true;
        facebookLoginHistory.Save();
    }

    /// <summary>
    /// Both dates are reset to the default DateTime, tick 0, which is the same value a missing date
    /// loads as. The prompted flag is left as it is.
    /// </summary>
    public void ClearFacebookLoginHistory()
    {
        facebookLoginHistory.HasBeenAwardedFacebookIncentive = false;
        facebookLoginHistory.HasEverLoggedInToFacebook = false;

        facebookLoginHistory.FirstFacebookLogin = new DateTime();
        facebookLoginHistory.MostRecentFacebookLogin = new DateTime();

        facebookLoginHistory.Save();
    }
}
