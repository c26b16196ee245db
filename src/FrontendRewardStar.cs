/*
 * Animates one reward star: a child UISprite's fill grows over timeToFill seconds, start particle
 * effects and a sound fire, and a UITweener plays once the fill is complete. The owner polls
 * IsStarWorkDone each frame with the current skip state. The first call only arms the star; later
 * calls advance it and report true once the completion tween has finished. OnTweenFinish is hooked
 * to the tween's onFinished list so the poll can see the end.
 */
using System;
using UnityEngine;

public class FrontendRewardStar : MonoBehaviour
{
    /// <summary>
    /// Returned by GetStarNumber; -1 until set in the inspector.
    /// </summary>
    public int starOrder = -1;
    public float timeToFill = 1.0f;
    public ParticleSystem[] effectsOnStart;
    public AudioClip fillSound = null;

    UISprite filledSprite;
    UITweener completedTweener;

    bool isWorking = false;
    bool isTweenerTriggered = false;
    bool isTweenerFinished = false;
    bool isEffectTriggered = false;
    /// <summary>
    /// The particle and sound flags are set once and never cleared, so each fires at most once per
    /// component.
    /// </summary>
    bool isAudioTriggered = false;

    float timeFilledSoFar = 0.0f;

	// Use this for initialization
	void Start ()
    {
        filledSprite = GetComponentInChildren<UISprite>();
        if (filledSprite == null)
        {
            // Game Object \"" + gameObject.name + "\" should have a child with a UISprite
            NTExtensions.LogErrorTime("Game Object \"" + gameObject.name + "\" should have a child with a UISprite");
        }

        completedTweener = GetComponent<UITweener>();
        if (completedTweener == null)
        {
            // Game Object \"" + gameObject.name + "\" should have a UITweener component
            NTExtensions.LogErrorTime("Game Object \"" + gameObject.name + "\" should have a UITweener component");
        }
	}

    public int GetStarNumber() { return starOrder; }

    public bool IsStarWorkDone(bool isSkipping)
    {
        if (isWorking)
        {
            if (!isSkipping)
            {
                if (!isEffectTriggered)
                {
                    FireStartEffects();
                    isEffectTriggered = true;
                }
                
                timeFilledSoFar += Time.deltaTime;
                // With timeToFill 1.0 at 60 frames per second, each call adds about 0.0167, so
                // fill passes 1.0 after about 61 calls; the sprite's fill is clamped to 0..1 while
                // fill itself keeps growing.
                float fill = timeFilledSoFar/timeToFill;
                filledSprite.fillAmount = Mathf.Clamp01(fill);

                filledSprite.MarkAsChanged();

                // The test is strictly greater than 1, so a fill of exactly 1.0 waits one more
                // call before the tween starts.
                if (fill > 1.0f)
                {
                    if (!isTweenerTriggered)
                    {
                        // The tween starts once and this call still returns false; later calls
                        // return false until OnTweenFinish sets isTweenerFinished.
                        completedTweener.Play(true);
                        EventDelegate.Add(completedTweener.onFinished, OnTweenFinish);
                        isTweenerTriggered = true;
                        return false;
                    }
                    else
                    {
                        return isTweenerFinished;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Skipping fills the sprite, jumps the tween to its end and reports done at once;
                // if the tween had already started, the call still returns true.
                if (!isTweenerTriggered)
                {
                    // Skip straight to the end
                    filledSprite.fillAmount = 1.0f;
                    filledSprite.MarkAsChanged();

                    completedTweener.Play(true);
                    completedTweener.SkipToEnd();
                    isTweenerTriggered = true;
                    isTweenerFinished = true;
                }

                return true;
            }
        }
        else
        {
            // The first poll only resets the fill state and arms the star; isWorking is never
            // cleared again, so this branch runs once.
            timeFilledSoFar = 0.0f;
            isTweenerTriggered = false;
            isTweenerFinished = false;

            isWorking = true;
            return false;
        }
    }

  
    /// <summary>
    /// Overload matching the tween callback signature; the tweener argument is not used.
    /// </summary>
    public void OnTweenFinish(UITweener ourTweener)
    {
        OnTweenFinish();
    }

	public
	void OnTweenFinish()
    {
        isTweenerFinished = true;
    }


    void FireStartEffects()
    {
        foreach (ParticleSystem system in effectsOnStart)
        {
            // Unity's object truthiness skips entries that are unassigned or destroyed.
            if (system)
            {
                if (!NGUITools.GetActive(system.gameObject))
                {
                    NGUITools.SetActive(system.gameObject, true);
                }

                if (!system.isPlaying)
                {
                    system.Play();
                }
            }
        }
        if ((fillSound != null) && ! isAudioTriggered)
        {   
            NGUITools.PlaySound(fillSound);
            isAudioTriggered = true;
        }
    }
}
