/*
 * Condition asset that passes when LevelProgressionData.IsUnlock, given the configured city,
 * district, tower and floor indices, returns the same value as Uncloked.
 */
using UnityEngine;

public class ActionCond_LevelUnlocked : ScriptableObject, ConditionInterface<GameObject>
{
	public int CityIndex;
	public bool Uncloked = true;
	public int DistrictIndex = -1;
	public int TowerIndex = -1;
	public int FloorIndex = -1;

    public bool IsValid(GameObject go)
    {
        return SingletonBehaviour<LevelProgressionData>.Instance.IsUnlock(CityIndex, DistrictIndex, TowerIndex, FloorIndex) == Uncloked;
    }
}
