/*
 * Styles a countdown label as time runs low. SetTimeLeft enables the tweeners once when the
 * remaining seconds drop below secondsForTimeRunningOut, and calls Reset to restore the default
 * colour and scale when they rise back. It also plays a warning sound once per distinct second
 * while level time is not paused.
 */
using UnityEngine;

[AddComponentMenu("HUD/Time Display Modifier")]
public class HUDTimeDisplayModifier : MonoBehaviour
{
    /// <summary>
    /// True while the low-time tweeners are enabled; stops them being re-enabled or reset on every
    /// call.
    /// </summary>
    bool timeRanOut;

    public int secondsForTimeRunningOut = 5;
    public int secondsForUrgentTimeRunningOut = 2;
    public Color defaultColour = Color.white;
    public Vector3 defaultScale = new Vector3(100, 100, 1);
    public AudioClip timeRunningOutSound;
    public AudioClip urgentTimeRunningOutSound;
    public UITweener[] tweeners;

    UILabel label;

    /// <summary>
    /// Last second handled by the sound step, so each second sounds at most once even when
    /// SetTimeLeft is called every frame.
    /// </summary>
    int lastSecondsLeft = -1;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    void Start()
    {
        Reset();
    }

    public void Reset()
    {
        foreach (UITweener tween in tweeners)
        {
            if (tween.enabled)
            {
                tween.enabled = false;
            }
        }

        if (label != null)
        {
            label.color = defaultColour;
        }
        // Scale is restored even when there is no UILabel.
        transform.localScale = defaultScale;
    }

    public void SetTimeLeft(int secondsLeft)
    {
        if (secondsLeft < secondsForTimeRunningOut)
        {
            if (!timeRanOut)
            {
                foreach (UITweener tween in tweeners)
                {
                    // most things already have this enabled or really should, but just in case they don't
                    if (!tween.enabled)
                    {
                        tween.enabled = true;
                    }
                }
                timeRanOut = true;
            }
        }
        else
        {
            if (timeRanOut)
            {
                Reset();
                timeRanOut = false;
            }
        }

        if (secondsLeft > 0 && !LevelManager.Instance.LevelTime.PauseTimeinLevel)
        {
            if (lastSecondsLeft != secondsLeft)
            {
                lastSecondsLeft = secondsLeft;
                // With the defaults 5 and 2: 4, 3 and 2 play timeRunningOutSound, 1 plays the
                // urgent sound (or the normal one if none is set), and 5 or more, or 0, play
                // nothing.
                if (secondsLeft < secondsForUrgentTimeRunningOut)
                {
                    if (urgentTimeRunningOutSound)
                    {
                        NGUITools.PlaySound(urgentTimeRunningOutSound);
                    }
                    else
                    {
                        NGUITools.PlaySound(timeRunningOutSound);
                    }
                }
                else if (secondsLeft < secondsForTimeRunningOut)
                {
                    NGUITools.PlaySound(timeRunningOutSound);
                }
            }
        }
    }
}
