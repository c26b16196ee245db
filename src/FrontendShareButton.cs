/*
 * Shares game events through Open Graph helpers or the Facebook proxy and reports the outcome to a
 * PlayMaker FSM. Each share method passes ShareComplete as its callback, which sends
 * Facebook_Share_Success or Facebook_Share_Failure. Tower and district shares first fetch the
 * report card from the reward mediator and report failure straight away when it is missing.
 */
using System;
using UnityEngine;

public class FrontendShareButton : MonoBehaviour
{
    public PlayMakerFSM Fsm;

    public float EditorSleepTime;

    /// <summary>
    /// Must be non-empty before ShareTaunt is called.
    /// </summary>
    public string Target { get; set; }

    public void ShareLevelUp()
    {
        int currentLevel = CustomisationPlayer.GetPersistentInstance().GetCurrentLevel();
        OpenGraphLevel reachLevelOg = new OpenGraphLevel(currentLevel);
        reachLevelOg.Reach(true, ShareComplete);
    }

    public void ShareTowerComplete()
    {
        FrontendReportCard reportCard = GetReportCard();

        if (reportCard == null)
        {
            // Recover somehow.
            // This'll crash on the net player method below if we don't.
            ShareComplete(false, string.Empty);
            return;
        }

        OpenGraphTower towerOg = new OpenGraphTower(reportCard.district, reportCard.tower);
        towerOg.Complete(true, ShareComplete);
    }

    public void ShareDistrictComplete()
    {
        FrontendReportCard reportCard = GetReportCard();

        if (reportCard == null)
        {
            // Recover somehow.
            // This'll crash on the net player method below if we don't.
            ShareComplete(false, string.Empty);
            return;
        }

        OpenGraphDistrict districtOg = new OpenGraphDistrict(reportCard.district);
        districtOg.Complete(true, ShareComplete);
    }

    public void ShareTaunt()
    {
        // A missing target only logs a warning; no FSM event is sent in that case.
        if (String.IsNullOrEmpty(Target))
        {
            NTExtensions.LogWarningTime("No Target to taunt!");
            return;
        }

        string title = Localization.instance.Get("FacebookStory_Title");
        string body = Localization.instance.Get("FacebookStory_Body");
        // Title and body come from localisation keys; the target is sent as a one-element
        // recipient array.
        FacebookProxy.Instance.StartShareWithFriends(title, body, new string[] { Target }, ShareComplete);
    }

    FrontendReportCard GetReportCard()
    {
        FrontendRewardMediator mediator = FrontendRewardMediator.GetFromCustomisationCentral();
        // Without a mediator, this method reports failure itself before returning null; a missing
        // report card only logs, leaving the caller to report.
        if (mediator == null)
        {
            NTExtensions.LogWarningTime("Reward mediator not found for share button.");
            ShareComplete(false, "Reward mediator not found.");
            return null;
        }

        FrontendReportCard reportCard = mediator.GetReportCard();

        if (reportCard == null)
        {
            NTExtensions.LogWarningTime("Report card (on reward mediator) not found for share button.");
            return null;
        }

        return reportCard;
    }

    void ShareComplete(bool success, string error)
    {
        // Without an FSM the outcome is dropped; success and failure map to two event names.
        if (Fsm == null)
        {
            return;
        }

        Fsm.SendEvent(success ? "Facebook_Share_Success" : "Facebook_Share_Failure");
    }
}
