using UnityEngine;

/// <summary>
/// A cell of a reward package's screen (rewardEquipmentItem, rewardpropsItem), filled by unityrewardSystem.
/// </summary>
public interface rewardItem
{
	void RefurshStatus(string iconname, string description, string labelDescriptionKey);
	void setactive(bool value);
	GameObject getgameobject();
}
