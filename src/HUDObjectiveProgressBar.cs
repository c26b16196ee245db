/*
 * Progress bar that displays a single challenge and redraws only when that same challenge reports
 * an update.
 */
using UnityEngine;

public class HUDObjectiveProgressBar : HUDProgressBar
{
    void Start ()
    {

    }

    public override void SetChallenge ( Challenge challenge )
    {
        // A null challenge leaves the current challenge and its display unchanged.
        if (challenge == null) return;

        myChallenge = challenge;
        RefreshDisplay();
    }

    void OnChallengeUpdate(Challenge challenge)
    {
        if (challenge == myChallenge && myChallenge != null)
        {
            RefreshDisplay();
        }
    }

    void OnDestroy()
    {
        Destroy ();
    }

    void Destroy ()
    {
    }
}
