/*
 * Lets a ScriptableObject asset create a gift tracker by adding it as a component to a given
 * GameObject.
 */
using UnityEngine;

public class DailyGiftTrackerFactory : ScriptableObject
{
    public DailyGiftTracker ConstructGiftTracker(GameObject owner)
    {
        DailyGiftTracker tracker = owner.AddComponent<DailyGiftTracker>();
        return tracker;
    }
}
