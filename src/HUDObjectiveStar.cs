/*
 * Animates one score star: a child UISprite fills over timeToFill real seconds, then a completion
 * tweener plays. HUDObjectiveDisplay calls IsStarWorkDone once per frame; the first call only arms
 * the star, and later calls advance the fill by the real time since the previous call and report
 * true once the completion tweener has finished. When skipping, the star jumps to full, snaps the
 * tweener to its end and reports done at once. Start effects and the fill sound fire on the first
 * working tick.
 */
using UnityEngine;

public class HUDObjectiveStar : MonoBehaviour
{
    public int starOrder = -1;
    /// <summary>
    /// Real seconds from empty to full; with 1 and 0.25 s between calls, each call adds a quarter
    /// of the fill.
    /// </summary>
    public float timeToFill = 1f;
    public ParticleSystem[] effectsOnStart;
    public AudioClip fillSound;

    private UISprite filledSprite;
    private UITweener completedTweener;
    /// <summary>
    /// False until the first IsStarWorkDone call; once set it is never cleared, so the arming
    /// branch runs only once.
    /// </summary>
    private bool isWorking;
    private bool isTweenerTriggered;
    private bool isTweenerFinished;
    private bool isEffectTriggered;
    /// <summary>
    /// Never cleared, so the fill sound plays at most once in this component's lifetime.
    /// </summary>
    private bool isAudioTriggered;
    private float timeFilledSoFar = 0.0f;
    /// <summary>
    /// Realtime stamp of the previous IsStarWorkDone call, or of Start, so each call measures its
    /// own elapsed time regardless of Time.timeScale.
    /// </summary>
    private float lastTick = 0;
    
    public int GetStarNumber()
    {
        return starOrder;
    }

    // Use this for initialization
    void Start()
    {
        filledSprite = GetComponentInChildren<UISprite>();
        if(filledSprite == null)
        {
            NTExtensions.LogErrorTime("Game Object \"" + gameObject.name + "\" should have a child with a UISprite");
        }
        completedTweener = GetComponent<UITweener>();
        if(completedTweener == null)
        {
            NTExtensions.LogErrorTime("Game Object \"" + gameObject.name + "\" should have a UITweener component");
        }
        lastTick = Time.realtimeSinceStartup;
    }
	
    // Update is called once per frame
    void Update()
    {
    
    }

    public bool IsStarWorkDone (bool isSkipping)
    {
        float currentTick = Time.realtimeSinceStartup;
        // The stamp is updated on every call, including the arming call, so the first fill step
        // measures from arming rather than from Start.
        float thisTickTime = currentTick - lastTick;
        lastTick = currentTick;

        if (isWorking)
        {
            if (!isSkipping)
            {
                if (!isEffectTriggered)
                {
                    FireStartEffects();
                    isEffectTriggered = true;
                }

                timeFilledSoFar += thisTickTime;

                float percentFilled = timeFilledSoFar / timeToFill;
                filledSprite.fillAmount = Mathf.Clamp01(percentFilled);
                filledSprite.MarkAsChanged();


                // Strictly greater than 1, so the tweener starts on the call where the fill passes
                // full, not when it reaches exactly 1.
                if(percentFilled > 1.0f)
                {
                    if(!isTweenerTriggered)
                    {
                        completedTweener.Play(true);
                        // OnTweenFinish is registered so isTweenerFinished flips when the tween
                        // ends; until then later calls keep returning false.
                        EventDelegate.Add(completedTweener.onFinished, OnTweenFinish);
                        isTweenerTriggered = true;
                        return false;
                    }

                    return isTweenerFinished;
                }

                return false;
            }
            else
            {
                // A star whose completion tween had already started is also reported done at once,
                // without waiting for that tween to end.
                if(!isTweenerTriggered)
                {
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

        // The first call arms the star: it resets fill progress and tween flags and reports not
        // done.
        timeFilledSoFar = 0.0f;
        isTweenerTriggered = false;
        isTweenerFinished = false;
        isWorking = true;
        return false;
    }

    /// <summary>
    /// Forwards to the parameterless overload; the tweener argument is not used.
    /// </summary>
    public void OnTweenFinish(UITweener ourTweener)
    {
        OnTweenFinish();
    }

    public void OnTweenFinish()
    {
        isTweenerFinished = true;
    }

    private void FireStartEffects()
    {
        foreach (ParticleSystem ps in effectsOnStart)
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

        if (fillSound != null && !isAudioTriggered)
        {
            NGUITools.PlaySound(fillSound);
            isAudioTriggered = true;
        }
    }
}
