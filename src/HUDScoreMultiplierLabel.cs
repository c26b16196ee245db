/*
 * Shows the ScoreManager's multiplier, rounded down to a whole number, as label text; it is set in
 * Start and on each increase or reset.
 */
using UnityEngine;

public class HUDScoreMultiplierLabel : MonoBehaviour
{
    UILabel Label;

    void SetMultiplier(float newMultiplier)
    {
        // Flooring means a multiplier of 2.7 shows as 2.
        int showThis = Mathf.FloorToInt(newMultiplier);
        Label.text = showThis.ToString();
    }
    void Start()
    {
        SetMultiplier(SingletonBehaviour<ScoreManager>.Instance.CurrentMultiplier);
    }
    void Awake()
    {
        Label = GetComponent<UILabel>();
        SingletonBehaviour<ScoreManager>.Instance.MultiplierIncreased += SetMultiplier;
        SingletonBehaviour<ScoreManager>.Instance.MultiplierReset += SetMultiplier;
    }
    void OnDestroy ()
    {
        // Skips unsubscribing when ScoreManager is already gone.
        if (SingletonBehaviour<ScoreManager>.Instance == null) return;
        SingletonBehaviour<ScoreManager>.Instance.MultiplierIncreased -= SetMultiplier;
        SingletonBehaviour<ScoreManager>.Instance.MultiplierReset -= SetMultiplier;
    }
}
