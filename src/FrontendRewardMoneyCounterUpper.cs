/*
 * Counts a reward subtotal up from zero on a UI label, then hands control to the next element in a
 * chain. A click or tween callback calls StartTrigger, which pulls the target, an optional second
 * target and an optional extra action from the shared reward mediator and starts the integer
 * lerper. Update then steps the lerper each frame and writes every intermediate value through
 * SetDisplayValue. When counting ends, Finalise stops the looping sound, signals the PlayMaker FSM
 * and either wakes the chained elements or tells the mediator that money counting is finished. The
 * mediator's skip state is checked every frame and passed on to chained elements.
 */
using UnityEngine;
using System;

[AddComponentMenu("Frontend/Reward Money Subtotal")]
public class FrontendRewardMoneyCounterUpper : MonoBehaviour
{
    public FrontendRewardMediator.SubtotalType displayValue = FrontendRewardMediator.SubtotalType.ScoreMoney;

    public IntLerper moneyLerper = null;

    public FrontendChainableAdapter nextChainedElement = null;

    public FrontendChainableAdapter[] auxillaryNextChainedElements = null;

    public bool forceThisIsLastCounter = false;

    /// <summary>
    /// Passed to the mediator when this counter reports the end of money counting; used only when
    /// no next element is set or forceThisIsLastCounter is true.
    /// </summary>
    public FrontendRewardMediator.WhatFinished lastOfWhat = FrontendRewardMediator.WhatFinished.NotApplicable;

    bool started = false;

    /// <summary>
    /// True while an extra action or a second count is still owed after the first lerp ends;
    /// cleared once handled, so the next end of a lerp finalises.
    /// </summary>
    bool isMoreToDo = false;

    bool isExtraCount;

    /// <summary>
    /// Second lerp target, used only when isExtraCount is true; the second count runs from the
    /// first count's end value to this.
    /// </summary>
    int extraCountTarget;

    System.Action extraAction;

    FrontendRewardMediator mediator;

    public AudioClip moneyAddedLoopingSound = null;

    AudioSource loopingSource;

    public PlayMakerFSM fsm;

    // Use this for initialization
    void Start ()
    {
        mediator = FrontendRewardMediator.GetFromCustomisationCentral();
    }

    void OnClick()
    {
        StartTrigger();
    }
	
    void Finalise()
    {
        StopLoopingSound();
        if (fsm != null)
        {
		    fsm.Fsm.Event("MoneyFinished");
        }

        if (nextChainedElement != null)
        {
            // Skip state is read once so the main and auxiliary elements all get the same
            // treatment.
            bool skip = mediator.IsSkipping();

            nextChainedElement.ToggleChainer();

            if (skip) { nextChainedElement.ForceSkip(); }

            foreach (FrontendChainableAdapter element in auxillaryNextChainedElements)
            {
                if (element != null)
                {
                    element.ToggleChainer();

                    if (skip) { element.ForceSkip(); }
                }
            }

            // With a next element present, the mediator is told counting finished only when this
            // counter is flagged as the last one.
            if (forceThisIsLastCounter)
            {
                mediator.OnMoneyCountingUpFinished(lastOfWhat);
            }
        }
        else
        {
            mediator.OnMoneyCountingUpFinished(lastOfWhat);
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if (started && moneyLerper.IsCounting())
        {
            if (mediator.IsSkipping())
            {
                // While the mediator is skipping, the lerper is jumped to its end every frame, so
                // the current count completes on this frame's DoLerp.
                moneyLerper.SkipToTheEnd();
            }
            int value;

            // DoLerp returns true on the frame the lerp reaches its target, and in every case
            // yields the current value to display.
            if (moneyLerper.DoLerp(Time.deltaTime, out value))
            {

                if (isMoreToDo)
                {
                    //Do extra
                    if (extraAction != null)
                    {
                        extraAction();
                    }

                    //Update targets based upon value
                    if (isExtraCount)
                    {
                        // The second count starts where the first ended, e.g. first target 500 and
                        // extraCountTarget 800 counts 500 to 800; isMoreToDo is cleared below, so
                        // the end of that count finalises.
                        moneyLerper.StartLerp(value, extraCountTarget);
                        SetDisplayValue(value, false);
                    }
                    else
                    {
                        Finalise();
                        SetDisplayValue(value, true);
                    }

                    //Mark job as done
                    isMoreToDo = false;   
                }
                else
                {
                    Finalise();    
                    SetDisplayValue(value, true);
                }
            }
            else
            {
                SetDisplayValue(value, false);
            }
        }
	}

    void SetDisplayValue(int newValue, bool staticForm)
    {
        Transform t = gameObject.transform.FindChild("Label_STAT_CASHAMOUNT");
        if (t == null)
        {
            // "Expected to find a child called \"Label_STAT_CASHAMOUNT\""
            NTExtensions.LogErrorTime("Expected to find a child called \"Label_STAT_CASHAMOUNT\"");
        }

        if (!NGUITools.GetActive(t.gameObject))
        {
            NGUITools.SetActive(t.gameObject, true);
        }

        UILabel label = t.gameObject.GetComponent<UILabel>();

        string result = string.Empty;
        // TimeBonus shows plain digits with no grouping or prefix, in both moving and static form.
        if (displayValue == FrontendRewardMediator.SubtotalType.TimeBonus)
        {
            result = newValue.ToString();
        }
        else if (displayValue == FrontendRewardMediator.SubtotalType.TotalTime) 
        {
            // TotalTime treats the value as milliseconds and prints optional minutes, two-digit
            // seconds and three-digit milliseconds: 75042 gives 1:15.042, and 5007 gives 05.007.
            TimeSpan ts = new TimeSpan(0, 0, 0, 0, newValue);
			result = ((ts.Minutes > 0) ? ts.Minutes.ToString() + ":" : string.Empty) +
					((ts.Seconds < 10) ? "0" : string.Empty) + ts.Seconds +
					"." + ((ts.Milliseconds < 10) ? "00" : ((ts.Milliseconds < 100) ? "0" : string.Empty)) + ts.Milliseconds;
        }
        else if (staticForm)
        {
			// The final static value gets a white-coloured prefix in NGUI colour markup; n0 groups
			// digits without decimals, e.g. 12345 as 12,345 under an English culture.
			result = "[FFFFFF]{[-]" + string.Format("{0:n0}" ,newValue); 
        }
        else
        {
			result = string.Format("{0:n0}" ,newValue); 
          
        }
		label.text = result;

		// When the stored playerstayminutes value is 180 to 300 inclusive and the player's
		// anti-addiction result is not AARAdult, the label shows the formatted value followed by
		// /2; above 300 it shows 0.
		if(PlayerPrefs.GetInt("playerstayminutes") >= 180 && PlayerPrefs.GetInt("playerstayminutes") <= 300 && CustomisationPlayer.GetPersistentInstance().getsetmAntiAddictionResult != "AARAdult")
		{
			label.text = result + "/2";
		}
		if(PlayerPrefs.GetInt("playerstayminutes") > 300 && CustomisationPlayer.GetPersistentInstance().getsetmAntiAddictionResult != "AARAdult")
		{
			label.text = "0";
		}
		label.MarkAsChanged();

    }


    void StartTrigger(UITweener dontCare)
    {
        StartTrigger();
    }

    void StartTrigger()
    {
        // Once counting has begun, later clicks or tween callbacks are ignored rather than
        // restarting it.
        if (!started)
        {
            int value;

            mediator.GetWorkingValues(displayValue, out value, out isExtraCount, out extraCountTarget, out extraAction);

       

            isMoreToDo = isExtraCount || extraAction != null;

            // The label is reset to 0 before the lerp starts, so it shows no stale value on the
            // first frame.
            SetDisplayValue(0, false);
            moneyLerper.StartLerp(0, value);
            started = true;
            PlayLoopingSound();
        }
    }

    void PlayLoopingSound()
    {
        loopingSource = FrontendUtils.PlayLoopingSound(moneyAddedLoopingSound);
    }

    void StopLoopingSound()
    {
        FrontendUtils.StopLoopingSound(loopingSource);
    }
}
