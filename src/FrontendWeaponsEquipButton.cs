using UnityEngine;

/// <summary>
/// The equip button of a weapon row: equips the row's owned weapon, playing its equip sound after
/// equipAudioDelay; while the attachments or patterns option shows, it fits the selected one instead.
/// </summary>
public class FrontendWeaponsEquipButton : MonoBehaviour
{
	public int itemIndex = -1;
	public float equipAudioDelay = 0f;

	void OnClick()
	{
		FrontendWeaponsMediator mediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		if (mediator.GetOptionsActiveStatus() != FrontendWeaponsMediator.OptionsActive.None)
		{
			mediator.OnEquipCurrentCustomisation();
		}
		else
		{
			mediator.OnEquipCurrent(itemIndex, equipAudioDelay);
		}
	}
}
