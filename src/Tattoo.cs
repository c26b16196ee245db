using System;
using UnityEngine;

/// <summary>
/// The gear shop's tattoo panel: follows the tattoo selected in the shop and, when the player owns
/// it, shows its perk slots and which are filled.
/// </summary>
public class Tattoo : MonoBehaviour
{
	/// <summary>One marker per possible slot; a marker shows while its slot exists.</summary>
	public GameObject[] slotMarkers;
	/// <summary>The icon of the perk in each slot.</summary>
	public UISprite[] slotIcons;

	OwnedTattooItem ownedTattoo;

	public bool IsOwned
	{
		get { return ownedTattoo != null; }
	}

	void Start()
	{
		FrontendGearMediator.GetFromCustomisationCentral().RegisterTatooPanel(this);
	}

	public void SetTattooItem(string tattooTag)
	{
		ownedTattoo = CustomisationPlayer.GetPersistentInstance().GetAllOwnedTattoos().Find(t => t.uniqueTag == tattooTag);
		int slots = IsOwned ? ownedTattoo.Slots : 0;
		for (int i = 0; slotMarkers != null && i < slotMarkers.Length; ++i)
		{
			NGUITools.SetActive(slotMarkers[i], i < slots);
		}
		for (int i = 0; slotIcons != null && i < slotIcons.Length; ++i)
		{
			TimeBasedUpgrade perk = i < slots ? ownedTattoo.Upgrades[i] : null;
			NGUITools.SetActive(slotIcons[i].gameObject, perk != null);
			if (perk != null)
			{
				slotIcons[i].spriteName = perk.upgrade.GetHudIconName();
			}
		}
	}

	public bool HasPerkEquipped(string perkTag)
	{
		return IsOwned && Array.Exists(ownedTattoo.Upgrades, u => u != null && u.upgrade.GetUniqueTag() == perkTag);
	}
}
