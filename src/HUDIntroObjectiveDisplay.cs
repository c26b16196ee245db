/*
 * Shows the level-intro objectives panel. FirePanel makes the panel and its collider visible,
 * freezes game time by setting Time.timeScale to 0, disables input through InputFacade, fills one
 * row per sub-objective and sends a start-pause analytics event. DeactivatePanel hides the panel
 * and collider, restores time scale and input, and then invokes OnPanelDeactivate. The component
 * registers itself with ObjectiveManager in Start, and RefreshDisplay can be called again to
 * redraw the rows from a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUDIntroObjectiveDisplay : MonoBehaviour 
{
    public delegate void OnPanelDeactivateDel();

    public GameObject objectiveDisplayPanel;
    public GameObject objectiveCollider;
    public UILabel MainObjectiveNameLabel;
    /// <summary>
    /// Per-row arrays indexed by row number; together with comboDetailButtons each needs at least
    /// NumSubobjectives entries, since RefreshDisplay touches every one of them for every row.
    /// </summary>
    public UILabel[] SubObjectiveNameLabel;
    public UILabel[] SubObjectiveRewardLabel;
    /// <summary>
    /// Optional: when null or empty the box step is skipped, otherwise it needs NumSubobjectives
    /// entries like the label arrays.
    /// </summary>
    public UISprite[] SubObjectiveBox;
    public HUDComboGuide[] comboDetailButtons;
    public int NumSubobjectives;
    public OnPanelDeactivateDel OnPanelDeactivate;

    /// <summary>
    /// List from the last FirePanel call.
    /// </summary>
    private List<Challenge> mySubObjectives;
    
    // Use this for initialization
    void Start() 
    {
        ObjectiveManager.Instance.RegisterIntroDisplay(this);
    }

    // Update is called once per frame
    void Update() 
    {
    }


    public void DeactivatePanel()
    {
        objectiveDisplayPanel.SetActive(false);
        objectiveCollider.SetActive(false);
        // Set to 1 outright, so any other scale in use before the panel opened is not brought
        // back.
        Time.timeScale = 1;
        InputFacade.Instance.InputDisabled = false;
        // Listeners run after time and input are restored, so they see the game already unpaused.
        if (OnPanelDeactivate != null)
        {
            OnPanelDeactivate ();
        }
    }

    public void FirePanel(List<Challenge> subObjectives, int district, int tower, int floor)
    {
        mySubObjectives = subObjectives;
        objectiveDisplayPanel.SetActive(true);
        objectiveCollider.SetActive(true);
        Time.timeScale = 0.0f;
        InputFacade.Instance.InputDisabled = true;
        RefreshDisplay (mySubObjectives);
        AnalyticsSubmitter.Instance.TriggerPauseEvent(FrontendSendAnalyticsEvent.PauseEventType.StartPause, true);
    }

    public void RefreshDisplay(List<Challenge> subObjectives)
    {
        // A null list leaves every row as it was.
        if (subObjectives == null) return;
        // With NumSubobjectives 3 and two challenges, rows 0 and 1 are filled and row 2 is hidden;
        // challenges beyond NumSubobjectives are not shown.
        for (int i = 0; i < NumSubobjectives; i++)
        {
            if (i < subObjectives.Count)
            {                               
                Challenge thisChallenge = subObjectives[i];
                SubObjectiveNameLabel[i].text = thisChallenge.Description.ToUpper();
                SubObjectiveNameLabel[i].MarkAsChanged();
                NGUITools.SetActive(SubObjectiveNameLabel[i].gameObject, true);
                
                // A reward of 50 shows as "+ 50".
                SubObjectiveRewardLabel[i].text = FormatReward(thisChallenge.reward.rewardValue);
                SubObjectiveRewardLabel[i].MarkAsChanged();
                NGUITools.SetActive(SubObjectiveRewardLabel[i].gameObject, true);

                if (SubObjectiveBox != null && SubObjectiveBox.Length > 0)
                {
                    NGUITools.SetActive(SubObjectiveBox[i].gameObject, true);
                }
                
                // The combo button shows only when the challenge's first accepted event type is
                // Combo and it lists at least one allowed combo, and then only the first combo is
                // shown.
                if (thisChallenge.AcceptTypes.Count > 0 && thisChallenge.AcceptTypes[0] == GameplayEvent.Type.Combo)
                {
                    if (thisChallenge.AllowedCombos.Count > 0)
                    {
                        comboDetailButtons[i].SetCombo(thisChallenge.AllowedCombos[0]);
                        NGUITools.SetActive(comboDetailButtons[i].gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(comboDetailButtons[i].gameObject, false);
                    }
                }
                else
                {
                    NGUITools.SetActive(comboDetailButtons[i].gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(SubObjectiveNameLabel[i].gameObject, false);
                NGUITools.SetActive(SubObjectiveRewardLabel[i].gameObject, false);
                NGUITools.SetActive(comboDetailButtons[i].gameObject, false);

                if (SubObjectiveBox != null && SubObjectiveBox.Length > 0)
                {
                    NGUITools.SetActive(SubObjectiveBox[i].gameObject, false);
                }
            }
        }
    }

    public bool IsPanelActive()
    {
        return objectiveDisplayPanel.activeSelf;
    }
    
    private string FormatReward(int rewardAmount)
    {
        return "+ " + rewardAmount.ToString();
    }
}
