/*
 * Loads a named level a set delay after this object is clicked.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Simple Level Transition")]
public class FrontendSimpleLevelTransition : MonoBehaviour
{
    bool transiting = false;
    float timeToTransit = 0.0f;

    public float delay = 0.0f;
    public string levelName;

    void OnClick()
    {
        // Clicks are accepted only while the component is enabled and no transition is pending.
        if (enabled)
        {
            if (!transiting)
            {
                transiting = true;
                timeToTransit = delay;
            }
        }
    }

    void Update()
    {
        if (transiting)
        {
            timeToTransit -= Time.deltaTime;
            // The test is strictly below zero, so with delay 0 the level loads on the first Update
            // after the click.
            if (timeToTransit < 0.0f)
            {
                Application.LoadLevel(levelName);
            }
        }
    }
}
