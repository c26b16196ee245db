using UnityEngine;

/// <summary>
/// Replays a sprite animation at random intervals around a mean time.
/// </summary>
public class FrontendSpriteAnimationTrigger : MonoBehaviour
{
	public float meanTimeToTrigger = 5.0f;
	public float maxVariation = 2.5f;

    UISpriteAnimation animator = null;
    float timeToTrigger = 0.0f;


    // Use this for initialization
    void Start()
    {
        animator = GetComponent<UISpriteAnimation>();
        // Looping is turned off so that isPlaying ends and the countdown can run.
        animator.loop = false;

        timeToTrigger = CalculateTimeToNextTrigger();
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown runs only while the animation is idle.
        if (!animator.isPlaying)
        {
            timeToTrigger -= Time.deltaTime;

            if (timeToTrigger < 0.0f)
            {
                animator.Reset();
                timeToTrigger = CalculateTimeToNextTrigger();
            }
        }
    }

    float CalculateTimeToNextTrigger()
    {
		// Defaults give intervals from 2.5 to 7.5 seconds; a variation at least the mean can give
		// zero or negative times, which are logged but still used.
		float triggerInTime = UnityEngine.Random.Range(meanTimeToTrigger - maxVariation, meanTimeToTrigger + maxVariation);

		if (triggerInTime < 0.01f)
        {
            // We should always have a reasonable time until the next time the sprite animation is triggered
            NTExtensions.LogErrorTime("We should always have a reasonable time until the next time the sprite animation is triggered");
        }

		return triggerInTime;
    }
}
