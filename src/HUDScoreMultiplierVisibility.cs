/*
 * Keeps its GameObject active only while the multiplier, rounded down, is above 1. The
 * subscriptions keep firing while the object is inactive, so an increase can reactivate it.
 */
using UnityEngine;

public class HUDScoreMultiplierVisibility : MonoBehaviour
{
    void SetMultiplier(float newMultiplier)
    {
        int showThis = Mathf.FloorToInt(newMultiplier);
        // A multiplier of 1.9 floors to 1 and hides the object; 2.0 shows it.
        gameObject.SetActive(showThis > 1);
    }
    void Start()
    {
        SetMultiplier(SingletonBehaviour<ScoreManager>.Instance.CurrentMultiplier);
    }
    void Awake()
    {
        SingletonBehaviour<ScoreManager>.Instance.MultiplierIncreased += SetMultiplier;
        SingletonBehaviour<ScoreManager>.Instance.MultiplierReset += SetMultiplier;
    }
    void OnDestroy ()
    {
        if (SingletonBehaviour<ScoreManager>.Instance == null) return;
        SingletonBehaviour<ScoreManager>.Instance.MultiplierIncreased -= SetMultiplier;
        SingletonBehaviour<ScoreManager>.Instance.MultiplierReset -= SetMultiplier;
    }

    void OnEnable ()
    {
        // This check uses the raw multiplier, so 1.5 is not hidden here; it is hidden on the next
        // SetMultiplier call.
        if ( SingletonBehaviour<ScoreManager>.Instance.CurrentMultiplier <= 1.0f )
        {
            gameObject.SetActive ( false );
        }
    }
}
