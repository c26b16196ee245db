/*
 * Button that starts the latest level after a delay. A click clears the player's level health
 * lock, requests challenge mode and arms every onSuccess action. Update then counts down and calls
 * LoadLevel exactly once. Update also fires each onSuccess action whose delay has triggered,
 * independently of the countdown. LoadLevel is virtual and can be overridden.
 */
using UnityEngine;

public class FrontendLoadLatestLevel : MonoBehaviour
{
    /// <summary>
    /// Set by a click and never cleared here, so only the first click on this instance starts a
    /// load.
    /// </summary>
    private bool transiting = false;
    private float timeToTransit;
    public float delay;

    private CustomisationPlayer daCPlayer;

    private bool triggeredLoad = false;
    public NeededAction[] onSuccess = new NeededAction[] { };

    void Start()
    {
        this.daCPlayer = CustomisationPlayer.GetPersistentInstance();
    }

    void OnClick()
    {
        if (base.enabled && !this.transiting)
        {
            this.daCPlayer.ClearLevelHealthLock();
            this.transiting = true;
            this.triggeredLoad = false;

            this.timeToTransit = this.delay;

            // We want to start the level! Begin a session!
            SingletonBehaviour<ChallengeMgr>.Instance.RequestChallengeMode();

            foreach (NeededAction action in this.onSuccess)
            {
                action.delay.Set();
            }
        }
    }

    void Update()
    {
        if (this.transiting)
        {
            this.timeToTransit -= Time.deltaTime;
            // triggeredLoad limits the load to one call, since transiting stays true afterwards.
            if (this.timeToTransit <= 0.0f && !this.triggeredLoad)
            {
                this.triggeredLoad = true;

                // Unpauses the level first if its time is paused.
                if (SingletonBehaviour<LevelManager>.Instance.LevelTime.PauseTimeinLevel)
                    SingletonBehaviour<LevelManager>.Instance.SetPaused(false);


                LoadLevel();
            }
        }

        // Runs even when no transition is active, so armed actions still fire on their own delays.
        foreach (NeededAction action in this.onSuccess)
        {
            if (action.delay.IsTriggered())
            {
                action.Trigger();
            }
        }
    }

    protected virtual void LoadLevel()
    {
        SingletonBehaviour<LevelManager>.Instance.LoadLatestLevel();
    }
}
