/*
 * Registers with the gear mediator at Start; each RefreshPerks call then finds the owned tattoo by
 * tag, takes the perk in the slot if that slot is valid, and sets the empty marker, the icon and
 * the countdown label from that perk.
 */
using UnityEngine;

/// <summary>
/// Shows the perk held in the chosen slot of an owned tattoo and the time it has left.
/// </summary>
public class TattooPerkContainer : MonoBehaviour
{
	public UISprite perkIcon;
	public UILabel timeLeftLabel;
	public GameObject emptySlotMarker;

	void Start()
	{
		FrontendGearMediator.GetFromCustomisationCentral().RegisterPerksContainer(this);
	}

	public void RefreshPerks(string tattooTag, int slot)
	{
		OwnedTattooItem tattoo = CustomisationPlayer.GetPersistentInstance().GetAllOwnedTattoos().Find(t => t.uniqueTag == tattooTag);
		// An unowned tattoo, a negative slot or a slot past the tattoo's count all read as an
		// empty slot.
		TimeBasedUpgrade perk = (tattoo != null && slot >= 0 && slot < tattoo.Slots) ? tattoo.Upgrades[slot] : null;
		if (emptySlotMarker != null)
		{
			NGUITools.SetActive(emptySlotMarker, perk == null);
		}
		if (perkIcon != null)
		{
			NGUITools.SetActive(perkIcon.gameObject, perk != null);
			if (perk != null)
			{
				perkIcon.spriteName = perk.upgrade.GetHudIconName();
			}
		}
		if (timeLeftLabel != null)
		{
			timeLeftLabel.text = perk == null ? string.Empty : FormatTimeLeft(perk.expireTime - System.DateTime.UtcNow);
		}
	}

	static string FormatTimeLeft(System.TimeSpan left)
	{
		// A perk that has expired shows 0:00; otherwise the time is whole hours then minutes, so
		// 26 h 5 min reads 26:05.
		return left.Ticks <= 0 ? "0:00" : string.Format("{0}:{1:00}", (int)left.TotalHours, left.Minutes);
	}
}
