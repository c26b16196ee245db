using UnityEngine;

/// <summary>
/// The equip button of a weapon row: equips the row's owned weapon, playing its equip sound after
/// equipAudioDelay.
/// </summary>
public class FrontendWeaponsEquipButton : MonoBehaviour
{
	public int itemIndex = -1;
	public float equipAudioDelay = 0f;

	void OnClick()
	{
		FrontendWeaponsMediator.GetFromCustomisationCentral().OnEquipCurrent(itemIndex, equipAudioDelay);
	}
}
