using System;
using System.Globalization;

/// <summary>
/// An owned tattoo and its perk slots; each slot holds a timed perk or null. Saved after its tag as
/// "slots|slot|slot…", a slot being "" or "expiry^minutes^perk save string".
/// </summary>
public class OwnedTattooItem
{
	public string uniqueTag;
	public TimeBasedUpgrade[] Upgrades = new TimeBasedUpgrade[0];

	public int Slots
	{
		get { return Upgrades.Length; }
		set { Array.Resize(ref Upgrades, value); }
	}

	public string GetTattooSaveString()
	{
		string str = Slots.ToString();
		foreach (TimeBasedUpgrade u in Upgrades)
		{
			str += "|";
			if (u != null)
			{
				str += u.expireTime.ToString(CultureInfo.InvariantCulture) + "^" + u.originalMinutes + "^" + u.upgrade.GetSaveStr();
			}
		}
		return str;
	}
}
