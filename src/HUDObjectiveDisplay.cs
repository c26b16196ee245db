/*
 * Runs the end-of-level score panel. FirePanel records when it opened, shows the panel and
 * sub-objective rows, writes the score before and after this level's objective rewards, stores the
 * star count and new-record flag from the report card, plays the title effects and starts the
 * first tween of a HUDTriggerTween chain. Update then, each frame, enables the record tween on a
 * new high score, advances earned stars one at a time and redraws the rows. Skip jumps the tween
 * chain to its end and makes stars complete at once; DeactivatePanel hides everything and reports
 * analytics during the start tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDObjectiveDisplay : MonoBehaviour
{
    public delegate void OnPanelDeactivateDel();

    /// <summary>
    /// Set by Skip and never cleared in this class; stars read it to jump straight to full.
    /// </summary>
    public bool IsSkipping { get; private set; }
    public GameObject objectiveDisplayPanel;
    public GameObject objectiveCollider;
    public ParticleSystem[] titleEffects;

    public UILabel[] SubObjectiveNameLabel;
    public UILabel[] SubObjectiveCompletedLabel;
    /// <summary>
    /// Ticks are shown only for completed challenges.
    /// </summary>
    public UISprite[] SubObjectiveTicks;
    
    public HUDTriggerTween starParentTween;
    public HUDObjectiveStar[] pointStars;
    public GameObject InitialScoreObject;
    public GameObject FinalScoreObject;
    
    public HUDTriggerTween recordParentTween;
    public UITweener recordTween;

    public HUDTriggerTween firstTween;

    /// <summary>
    /// Rows drawn; SubObjectiveNameLabel, SubObjectiveCompletedLabel and SubObjectiveTicks must
    /// each hold at least this many entries.
    /// </summary>
    public int NumSubobjectives = 3;

    public OnPanelDeactivateDel OnPanelDeactivate;
    
    private int district, tower, floor;
    /// <summary>
    /// How many of pointStars Update advances, taken from the report card's starCount, so it must
    /// not exceed pointStars.Length. Zeroed on deactivation so stars stop being ticked.
    /// </summary>
    private int numStarsToTrigger;
    private bool isNewRecord;
    private FrontendReportCard eolData;
    private bool hasActivated = false;
    private bool hasDeactivated = false;
    private List<Challenge> mySubobjectives = null;
    /// <summary>
    /// Realtime clock value at FirePanel, used to measure how long the panel was viewed.
    /// </summary>
    private float DisplayStartedTime;

    public string CinematicObjectTag = "OutroCinematic";

    void Start()
    {
        ObjectiveManager.Instance.RegisterOutroDisplay(this);
    }

    // Update is called once per frame
    void Update()
    {
        // recordTween starts only on a new high score and only after its parent tween, and every
        // tween chained after it, has finished.
        if(recordParentTween.IsFinished() && isNewRecord)
        {
            recordTween.enabled = true;
        }

        if(starParentTween.IsFinished())
        {
            // Stars are checked in array order and the method returns at the first one not done,
            // so later stars and the row refresh below wait; with two stars, star 1 is not ticked
            // until star 0 reports done.
            for(int i = 0; i < numStarsToTrigger; i++)
            {
                HUDObjectiveStar star = pointStars[i];
                if(!star.IsStarWorkDone(IsSkipping))
                {
                    return;
                }
            }
        }

        // Reached only in frames where no earned star is still working; rows are redrawn from the
        // stored list each time.
        if (mySubobjectives != null)
        {
            RefreshSubobjectives(mySubobjectives);
        }
    }

    public void DeactivatePanel()
    {
        objectiveDisplayPanel.SetActive(false);
        objectiveCollider.SetActive(false);
        // Cleared so Update stops calling IsStarWorkDone once the panel is closed.
        numStarsToTrigger = 0;
        hasDeactivated = true;
        if (OnPanelDeactivate != null)
        {
            OnPanelDeactivate ();
        }

        if (AnalyticsSubmitter.StartTutorialActive)
        {
            // Real time is used, so the viewing time is unaffected by Time.timeScale.
            float timeViewed = Time.realtimeSinceStartup - DisplayStartedTime;
            AnalyticsSubmitter.Instance.Submit(new SkipScreenAnalyticsEvent(
                    "Score_Screen",
                    new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                    new AnalyticsAttributes.WasSkipped(IsSkipping),
                    new AnalyticsAttributes.TimeViewed(System.TimeSpan.FromSeconds(timeViewed))
                    )
                );
            AnalyticsSubmitter.Instance.CheckTutorialComplete();
        }
    }

    public void RefreshSubobjectives(List<Challenge> subObjectives)
    {
        if (subObjectives == null) return;
        for (int i = 0; i < NumSubobjectives; i++)
        {
            if (i < subObjectives.Count)
            {                               
                Challenge thisChallenge = subObjectives[i];
                SubObjectiveNameLabel[i].text = thisChallenge.Description.ToUpper();
                SubObjectiveNameLabel[i].MarkAsChanged();
                SubObjectiveNameLabel[i].gameObject.SetActive(true);
                
                // A completed challenge shows its reward, such as "+ 50"; an uncompleted one shows
                // "0".
                SubObjectiveCompletedLabel[i].text = (thisChallenge.Completed ? FormatReward(thisChallenge.reward.rewardValue) : "0");
                SubObjectiveCompletedLabel[i].MarkAsChanged();
                SubObjectiveCompletedLabel[i].gameObject.SetActive(true);

                SubObjectiveTicks[i].gameObject.SetActive(thisChallenge.Completed);
            }
            else
            {
                SubObjectiveNameLabel[i].gameObject.SetActive(false);
                SubObjectiveCompletedLabel[i].gameObject.SetActive(false);
                SubObjectiveTicks[i].gameObject.SetActive(false);
            }
        }
    }

    public void FirePanel(List<Challenge> subObjectives, int _district, int _tower, int _floor, FrontendReportCard _eolData)
    {
        // Without a panel nothing is stored or shown, and IsPanelActive reports false.
        if (objectiveDisplayPanel == null)
        {
            return;
        }

        DisplayStartedTime = Time.realtimeSinceStartup;
        mySubobjectives = subObjectives;
        hasActivated = true;
        eolData = _eolData;
        district = _district;
        tower = _tower;
        floor = _floor;

        objectiveDisplayPanel.SetActive(true);
        objectiveCollider.SetActive(true);
        RefreshSubobjectives(subObjectives);

        // Each score object is filled and activated only if it has a child named Label_SCORE;
        // otherwise it is left as it was.
        Transform valueTransform = InitialScoreObject.transform.FindChild("Label_SCORE");
        if (valueTransform != null)
        {
            UILabel label = valueTransform.gameObject.GetComponent<UILabel>();

            int scoreBeforeBonus = Mathf.FloorToInt(ScoreManager.Instance.CurrentScore);
            label.text = scoreBeforeBonus.ToString();
            label.MarkAsChanged();
            InitialScoreObject.SetActive(true);
        }

        Transform FinalValueTransform = FinalScoreObject.transform.FindChild("Label_SCORE");
        if (FinalValueTransform != null)
        {
            UILabel label = FinalValueTransform.gameObject.GetComponent<UILabel>();
            
            int scoreBeforeBonus = Mathf.FloorToInt(ScoreManager.Instance.CurrentScore);
            // Example: CurrentScore 1234.7 and rewards of 300 give an initial label of 1234 and a
            // final label of 1534.
            int scoreBonus = ObjectiveManager.Instance.GetThisLevelsRewards();
            label.text = (scoreBeforeBonus + scoreBonus).ToString();
            label.MarkAsChanged();
            FinalScoreObject.SetActive(true);
        }

        numStarsToTrigger = _eolData.starCount;

        // Null entries are skipped; inactive effects are activated and only those not already
        // playing are started.
        foreach (ParticleSystem ps in titleEffects)
        {
            if (ps)
            {
                if (!NGUITools.GetActive(ps.gameObject))
                {
                    NGUITools.SetActive(ps.gameObject, true);
                }
                if (!ps.isPlaying)
                {
                    ps.Play();
                }
            }
        }
        isNewRecord = eolData.isNewHighScore;

        // Starting the first tween begins the chain; each HUDTriggerTween starts its nextTween
        // when it finishes.
        if(firstTween != null)
        {
            firstTween.StartTween();
        }
    }
    
    public bool IsPanelActive()
    {
        if (objectiveDisplayPanel == null)
        {
            return false;
        }
        return objectiveDisplayPanel.activeSelf;
    }
    
    /// <summary>
    /// firstTween.IsFinished is true only once every tween further along its chain has also
    /// finished.
    /// </summary>
    public bool AreTweenersFinished()
    {
        return firstTween.IsFinished();
    }

    
    public void Skip()
    {
        // Marks every tween in the chain finished so each is held at its end, and the set
        // IsSkipping makes stars fill at once on their next tick.
        firstTween.SkipToEnd();
        IsSkipping = true;
    }

    private string FormatReward(int rewardAmount)
    {
        return "+ " + rewardAmount.ToString();
    }
}
