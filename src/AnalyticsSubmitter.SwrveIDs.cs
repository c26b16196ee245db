using System.Collections.Generic;

/// <summary>
/// Before a level, the swrve IDs of what the player takes into it go on the analytics user: the equipped weapon,
/// the active perks, the current dojo steps.
/// </summary>
public partial class AnalyticsSubmitter
{
	public static void UpdateItemSwrveIDs()
	{
		CustomisationPlayer p = CustomisationPlayer.GetPersistentInstance();
		if (p != null && p.HasEquippedWeapon())
		{
			UpdateUser("Items", p.GetEquippedWeaponResource().GetSwrveID(p.GetEquippedWeaponTag(), p.GetEquippedWeaponLevel()));
		}
	}

	public static void UpdatePerkSwrveIDs()
	{
		CustomisationPlayer p = CustomisationPlayer.GetPersistentInstance();
		CustomisationMgr mgr = CustomisationMgr.GetFromCustomisationCentral();
		if (p == null || mgr == null)
		{
			return;
		}
		List<string> ids = new List<string>();
		foreach (CustomisationMgr.ConsumableGroup g in mgr.allConsumableGroups)
		{
			foreach (CustomisationMgr.ConsumableType t in g.consumables)
			{
				if (p.HasTemporaryUpgrade(g.effect, t)) ids.Add(t.swrveID);
			}
		}
		UpdateUser("Perks", string.Join(",", ids));
	}

	public static void UpdateDojoSwrveIDs()
	{
		CustomisationPlayer p = CustomisationPlayer.GetPersistentInstance();
		if (p != null)
		{
			string attack, defense;
			p.GetCurrentSwrveIDs(out attack, out defense);
			UpdateUser("Dojo", attack + "," + defense);
		}
	}

	static void UpdateUser(string what, string ids)
	{
		Instance.Submit(new UserUpdateAnalyticsEvent(new AnalyticsAttributes.SwrveIDs(what, ids)));
	}
}
