/*
 * Condition asset that passes when LevelProgressionData's IsFirstTwentyMinutesCompleted result
 * equals the Unlocked field.
 */
using UnityEngine;

public class ActionCond_EndlessUnlocked : ScriptableObject, ConditionInterface<GameObject>
{
    public bool Unlocked;

    public bool IsValid(GameObject go)
    {
        return SingletonBehaviour<LevelProgressionData>.Instance.IsFirstTwentyMinutesCompleted() == Unlocked;
    }
}
