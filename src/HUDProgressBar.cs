/*
 * Shows a challenge's progress as a label and a filled bar; SetChallenge stores the challenge and
 * redraws both. Time-trial challenges compare TimeTaken with TimeLimit, other types compare
 * successes achieved with SuccessesRequired, and with no challenge the label is blank and the bar
 * empty.
 */
using UnityEngine;

public class HUDProgressBar : MonoBehaviour 
{
    public UILabel progressLabel;
    public UISprite progressBar;

    protected Challenge myChallenge;

	// Use this for initialization
	void Start () 
    {
    
	}
	
    void OnDestroy()
    {
    }

    protected void RefreshDisplay()
    {
        SetBarFillWidth();
        SetLabelText();
    }

    protected void SetLabelText()
    {
        string labelText = string.Empty;

        if (myChallenge != null)
        {
            if (myChallenge.type == ChallengeType.TimeTrial)
            {
                // TimeTaken is truncated for display, so 12.8 against a limit of 30 shows "12/30".
                labelText += (int)myChallenge.TimeTaken + "/" + myChallenge.TimeLimit;
            }
            else
            {
                // Example: SuccessesRequired 5 and SuccessesLeft 2 give "3/5" and a fill of 0.6; a
                // negative SuccessesLeft is capped to "5/5".
                int numCompleted = myChallenge.SuccessesRequired - myChallenge.SuccessesLeft;
                if (numCompleted > myChallenge.SuccessesRequired) numCompleted = myChallenge.SuccessesRequired;

                labelText += numCompleted + "/" + myChallenge.SuccessesRequired;
            }
        }

        progressLabel.text = labelText;
        progressLabel.MarkAsChanged();
    }

    protected void SetBarFillWidth()
    {
        float fillPercent = 0;

        if (myChallenge != null)
        {
            if (myChallenge.type == ChallengeType.TimeTrial)
            {
                // Capped at 1 so an overrun time trial shows a full bar.
                fillPercent = myChallenge.TimeTaken / myChallenge.TimeLimit;
                if (fillPercent > 1) fillPercent = 1;
            }
            else
            {
                fillPercent = (myChallenge.SuccessesRequired - myChallenge.SuccessesLeft) / (float)myChallenge.SuccessesRequired;
                if (fillPercent > 1) fillPercent = 1;
            }

        }

        progressBar.fillAmount = fillPercent;
    }

    public virtual void SetChallenge(Challenge challenge)
    {
        myChallenge = challenge;
        RefreshDisplay();
    }
}
