/*
 * Initialises Game Center through AchievementManager once a click's delay fires. It also
 * initialises immediately if the object is disabled while the delay is pending.
 */
using UnityEngine;

public class FrontendInitialiseGameCenter : MonoBehaviour
{
    public FrontendDelayTrigger delay = new FrontendDelayTrigger();

    // Use this for initialization
    void Start()
    {
        delay.Reset();
    }

    void OnEnable()
    {
        // A click pending at disable was already handled in OnDisable, so the delay is cleared
        // here and Update cannot trigger it again.
        if (delay.IsSet())
        {
            delay.Reset();
        }
    }

    void OnDisable()
    {
        if (delay.IsSet())
        {
            Trigger();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (delay.IsTriggered())
        {
            Trigger();
        }
    }

    void OnClick()
    {
        delay.Set();
    }

    void Trigger()
    {
        // Skipped when no AchievementManager instance exists.
        if (AchievementManager.Instance != null)
        {
            AchievementManager.Instance.InitGameCenter();
        }
    }
}
