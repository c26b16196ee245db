/*
 * Shows the ScoreManager's total hit count as label text, set once in Start and again on each
 * hit-added or hits-reset event.
 */
using UnityEngine;

public class HUDHitCounterLabel : MonoBehaviour
{
    UILabel Label;

    void SetHitCounter(int count)
    {
        Label.text = count.ToString();
    }
    void Start()
    {
        SetHitCounter(SingletonBehaviour<ScoreManager>.Instance.CurrentTotalHitCount);
    }
    void Awake()
    {
        // The label is cached before subscribing, so it exists before any event can call
        // SetHitCounter.
        Label = GetComponent<UILabel>();
        SingletonBehaviour<ScoreManager>.Instance.HitAdded += SetHitCounter;
        SingletonBehaviour<ScoreManager>.Instance.HitsReset += SetHitCounter;
    }
    void OnDestroy ()
    {
        // ScoreManager may already be destroyed at shutdown, in which case there is nothing to
        // unsubscribe.
        if (SingletonBehaviour<ScoreManager>.Instance == null) return;
        SingletonBehaviour<ScoreManager>.Instance.HitAdded -= SetHitCounter;
        SingletonBehaviour<ScoreManager>.Instance.HitsReset -= SetHitCounter;
    }
}
