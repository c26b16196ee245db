/*
 * Drives sign-in to and sign-out from Facebook through FacebookProxy and reports each result to an
 * optional PlayMaker FSM and to analytics. Sign-in is a chain of callbacks: explicit login, then a
 * soft check for "publish_actions", then a permission request only if that check says the
 * permission is missing. The chain ends in SignalLoginComplete, which sends the FSM event and
 * records the login in the player's Facebook state container. It then submits analytics and
 * requests the "gender" profile field for analytics. Sign-out mirrors this with an explicit
 * logout, a friend-tracker logout on success, and an analytics event. The two properties read the
 * same state container and fall back to false when there is none.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

[AddComponentMenu("Frontend/Sign in on Facebook Button")]
public class FrontendFacebookSignInButton : MonoBehaviour 
{
    public PlayMakerFSM fsm;

    public bool HasEverLoggedInToFacebook
    {
        get 
        {
            PlayerFacebookStateContainer container = FacebookHistoryServiceLocator.GetFacebookStateContainer();
            if (container != null)
            {
                return container.HasLoggedIntoFacebook;
            }
            return false;
        }
        // Assignments are accepted but change nothing; the value always comes from the container.
        set { }
    }

    public bool HasBeenAwardedFacebookIncentive
    {
        get
        {
            PlayerFacebookStateContainer container = FacebookHistoryServiceLocator.GetFacebookStateContainer();
            if (container != null)
            {
                return container.HasBeenAwardedFacebookIncentive;
            }
            return false;
        }
        // Only true records the award; assigning false leaves the stored state unchanged.
        set
        {
            if (value) {
                PlayerFacebookStateContainer container = FacebookHistoryServiceLocator.GetFacebookStateContainer();
                if (container != null)
                {
                    container.AwardedFacebookLoginIncentive();
                }
            }
        }
    }

    public float EditorSleepTime;

    private void Awake()
    {
        ("Facebook is logged in on awake? " + FacebookProxy.Instance.IsLoggedIn).LogTime();
    }

    public void SignIn()
    {

        // Returns before calling the proxy, so no FSM event or analytics is produced for a
        // repeated sign-in.
        if ( FacebookProxy.Instance.IsLoggedIn )
        {
            "Requested sign in while already signed in.".LogWarningTime();
            return; 
        }

        FacebookProxy.Instance.StartExplicitLogin(
            (bool succeeded, string error) => 
            {
                if (succeeded)
                {
                    //  If we don't already have publish actions, try get them.
                    FacebookProxy.Instance.StartSoftPermissionCheck( 
                        new string[] { "publish_actions" }, 
                        (bool alreadyHasPermission, string softCheckError) => 
                        {
                            if(!alreadyHasPermission)
                            {
                                FacebookProxy.Instance.StartRequestPermissions ( 
                                    new string[] { "publish_actions" }, 
                                    (bool publishPermissionSuccess, string publishRequestError) => 
                                    {
                                        // The login is reported as successful even if the publish
                                        // permission is refused; only the second argument reflects
                                        // that refusal.
                                        SignalLoginComplete(succeeded, publishPermissionSuccess);
                                    }
                                ); 
                            }
                            else
                            {
                                SignalLoginComplete(succeeded, true);
                            }
                        }
                    );
                }
                else
                {
                    "Sign in to Facebook failed.".LogWarningTime();
                    // A failed login skips the permission steps and reports both flags as false.
                    SignalLoginComplete(false, false);
                }
            }
        );
    }

    private void SignalLoginComplete(bool loginSuccess, bool withFullPublishPermissions)
    {
        string.Format("Facebook sign in complete. Success: {0}, full permissions {1}", loginSuccess, withFullPublishPermissions).LogWarningTime();

        if ( fsm != null )
        {
            // The FSM event depends only on the login result; publish permission does not change
            // which event is sent.
            if ( loginSuccess )
            {
                fsm.SendEvent("Facebook_Login_Success");
            }
            else
            {
                fsm.SendEvent("Facebook_Login_Error");
            }
        }

        if (loginSuccess)
        {
            PlayerFacebookStateContainer container = FacebookHistoryServiceLocator.GetFacebookStateContainer();
            if (container != null)
            {
                // Only successful logins are recorded, so HasEverLoggedInToFacebook turns true
                // after the first success.
                container.LoggedIntoFacebook();
            }
        }

        AnalyticsSubmitter.Instance.Submit(new FacebookLoginAnalyticsEvent(
            AnalyticsAttributes.SessionID.CurrentID,
            new AnalyticsAttributes.FacebookActionSuccess(loginSuccess),
            AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,            
            AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,            
            AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));

        // Runs after both successful and failed logins; OnGetProfileDataComplete ignores a null
        // result.
        GetUserProfileData();
    }

    public void SignOut()
    {
        // Mirrors the guard in SignIn: a redundant sign-out sends no FSM event and no analytics.
        if ( !FacebookProxy.Instance.IsLoggedIn)
        {
            "Requested sign out while already signed out.".LogWarningTime();
            return;
        }

        FacebookProxy.Instance.StartExplicitLogout(
            (bool succeeded, string error) =>
            {
                // The FSM is told first; the friend-tracker logout and analytics follow in the
                // same callback.
                SignalLogoutComplete(succeeded);

            if (succeeded)
            {
                FriendTrackerProxy.Instance.Logout();
            }

        // Analytics is submitted for both successful and failed logouts, with the outcome carried
        // in FacebookActionSuccess.
        AnalyticsSubmitter.Instance.Submit(new FacebookLogoutAnalyticsEvent(
            AnalyticsAttributes.SessionID.CurrentID,
            new AnalyticsAttributes.FacebookActionSuccess(succeeded),
            AnalyticsAttributes.CumulativeGameTime.CurrentCumulativeTime,
            AnalyticsAttributes.CumulativeMissionTime.CurrentCumulativeTime,
            AnalyticsAttributes.CumulativeEndlessModeTime.CurrentCumulativeTime));

            }
        );
    }

    private void SignalLogoutComplete(bool succeeded)
    {
        if ( fsm != null )
        {
            if ( succeeded )
            {
                fsm.SendEvent("Facebook_Logout_Success");
            }
            else
            {
                fsm.SendEvent("Facebook_Logout_Error");
            }
        }
    }

    void GetUserProfileData()
    {
        FacebookProxy.Instance.StartGetProfileData( null, 
                                                    new string[] { "gender" },
                                                    OnGetProfileDataComplete);
    }

    void OnGetProfileDataComplete(System.Collections.IDictionary result)
    {
        if (result == null)
            return;

        // A missing "gender" key submits nothing; a present value is converted with ToString
        // before submission.
        if (result.Contains("gender"))
        {
            ("NT get user gender: " + result["gender"]).LogTime();
            string gender = result["gender"].ToString();
            AnalyticsSubmitter.Instance.SubmitFacebookGender(gender);
        }
    }
}
