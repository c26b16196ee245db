/*
 * Links UITweeners into a chain: when this tweener finishes, the next HUDTriggerTween is started,
 * and from then on this tweener is held at its end every frame. SkipToEnd marks this link and all
 * following ones finished, and IsFinished is true only when every link from here on has finished.
 */
using UnityEngine;

public class HUDTriggerTween : MonoBehaviour
{
    public HUDTriggerTween nextTween;

    private UITweener myTween;
    private bool finished;

    void Awake()
    {
        myTween = gameObject.GetComponent<UITweener>();
        if(myTween == null)
        {
            NTExtensions.LogErrorTime("HUDTriggerTween placed on an object with no tweener set.");
        }
        EventDelegate.Add(myTween.onFinished, Finish);
    }

    public void StartTween()
    {
        Trigger();
    }

    void Update()
    {
        if(finished)
        {
            myTween.SkipToEnd();
        }
    }

    void Trigger()
    {
        myTween.enabled = true;
    }

    void DoFinish()
    {
        if(nextTween != null)
        {
            nextTween.StartTween();
        }
        // The finish handler is removed so it runs once and the next tween is not started again.
        EventDelegate.Remove(myTween.onFinished, Finish);
    }

    void Finish(UITweener ourTweener)
    {
        Finish();
    }

    void Finish()
    {
        DoFinish();
        finished = true;
    }
    
    public void SkipToEnd()
    {
        finished = true;
        if (nextTween != null)
        {
            nextTween.SkipToEnd();
        }
    }

    public bool IsFinished()
    {
        if (nextTween != null)
        {
            return finished && nextTween.IsFinished();
        }
        return finished;
    }
}
