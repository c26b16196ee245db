/*
 * Lazily created singleton component that survives scene loads and forwards review prompts to a
 * platform integration. The integration is built on the first prompt and disposed when the
 * component is destroyed.
 */
using System;
using UnityEngine;
using Assets.Scripts.AppRating;

public class AppRatingProxy : MonoBehaviour, IDisposable, IAppRatingIntegration
{
    private static AppRatingProxy instance;

    private IAppRatingIntegration integration;

    private AppRatingProxy() { }

    /// <summary>
    /// Unity calls this when the singleton's object is destroyed, so the integration's event
    /// handlers are released with it.
    /// </summary>
    private void OnDestroy()
    {
        Dispose();
    }

    public void Dispose()
    {
        if (integration != null)
        {
            integration.Dispose();
        }
    }

    public void AskForReview(string title, string message)
    {
        Integration.AskForReview(title, message);
    }

    public static AppRatingProxy Instance
    {
        get
        {
            // Unity's overloaded null check also matches a destroyed component, so a fresh object
            // is built in that case too.
            if (instance == null)
            {
                instance = new GameObject(string.Format("_singleton_{0}", typeof(AppRatingProxy).Name), typeof(AppRatingProxy)).GetComponent<AppRatingProxy>();
                DontDestroyOnLoad(instance.gameObject);
            }

            return instance;
        }
    }

    private IAppRatingIntegration Integration
    {
        get
        {
            if (integration == null)
            {
                integration = CreateIntegration();
            }

            return integration;
        }
    }

    /// <summary>
    /// Returns the Android integration, which subscribes to the plugin's review events as it is
    /// built.
    /// </summary>
    private static IAppRatingIntegration CreateIntegration()
    {
        IAppRatingIntegration integration = new AppRatingIntegrationDefault();
        integration = new AppRatingIntegrationAndroid();
        return integration;
    }
}
