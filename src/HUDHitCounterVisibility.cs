/*
 * Shows its GameObject only while the total hit count is above 1, hiding it on 0 or 1.
 */
using UnityEngine;

public class HUDHitCounterVisibility : MonoBehaviour
{
    void SetHitCounter(int count)
    {
        gameObject.SetActive(count > 1);
    }
    void Start()
    {
        SetHitCounter(SingletonBehaviour<ScoreManager>.Instance.CurrentTotalHitCount);
    }
    void Awake()
    {
        // These subscriptions live on ScoreManager, so they keep firing while this object is
        // inactive; that is how a hidden counter reactivates itself when the count passes 1.
        SingletonBehaviour<ScoreManager>.Instance.HitAdded += SetHitCounter;
        SingletonBehaviour<ScoreManager>.Instance.HitsReset += SetHitCounter;
    }
    void OnDestroy ()
    {
        if (SingletonBehaviour<ScoreManager>.Instance == null) return;
        SingletonBehaviour<ScoreManager>.Instance.HitAdded -= SetHitCounter;
        SingletonBehaviour<ScoreManager>.Instance.HitsReset -= SetHitCounter;
    }

    void OnEnable ()
    {
        // If something else enables the object while the count is 1 or less, it is hidden again at
        // once.
        if ( SingletonBehaviour<ScoreManager>.Instance.CurrentTotalHitCount <= 1 )
        {
            gameObject.SetActive ( false );
        }
    }
}
