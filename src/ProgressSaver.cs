/*
 * Base component for savers that drive one PlayerProgressionPoster at a time. A subclass's
 * SaveProgress creates the poster and sends, and Update polls the poster each frame until it
 * reaches a final status. Success calls SaveSucceeded, an authentication rejection clears the
 * current authenticator's credentials, and every final status drops the poster.
 */
using UnityEngine;

public class ProgressSaver : MonoBehaviour, ProgressSaverInterface
{
    protected string            playerStoreURL;
    /// <summary>
    /// A new SaveProgress replaces this field, after which the earlier poster is no longer polled.
    /// </summary>
    protected PlayerProgressionPoster	saver;

    protected ProgressAuthenticatorInterface CurrentAuthenticator { get; set; }

	public void SetURL(string url)
    {
        playerStoreURL = url;
    }

	void Update()
    {
        if (saver != null)
        {
            ProgressSaveStatus ret = saver.Update();
            switch (ret)
            {
                case ProgressSaveStatus.SaveSucceeded:
                {
                    saver = null;
                    SaveSucceeded();
                    break;
                }
                case ProgressSaveStatus.SaveFailed:
                {
                    // A plain failure drops the poster with no callback and no retry.
                    saver = null;
                    break;
                }
                case ProgressSaveStatus.SaveNotAuthenticated:
                {
                    ("ProgressSaverAmazon Save failed; client thought it was " +
                    "authenticated but server said it wasn't").LogWarningTime();

                    // Give up and invalidate our current authenticator
                    saver = null;
                    if (CurrentAuthenticator != null)
                    {
                        CurrentAuthenticator.ClearCredentials();
                    }
                    break;
                }
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Called once the server has accepted the post; subclasses that must know override it.
    /// </summary>
    protected virtual void SaveSucceeded()
    {
    }

    public virtual void SaveProgress(ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer)
    {
        // Subclasses must override this; the base version throws.
        throw new System.NotImplementedException();
    }
}
