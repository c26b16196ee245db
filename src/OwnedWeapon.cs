/*
 * Rebuilds a weapon's owned levels from three saved strings and writes each back in the same
 * shape, one record per level in list order. The constructor must read the levels string first,
 * because pattern and attachment records find their level by index through GetLevel, which
 * searches the levels list. An empty string gives no records, so a weapon saved with no levels
 * comes back with an empty list.
 */
using System.Collections.Generic;

/// <summary>
/// A weapon the player owns and the levels of it bought. Saved as three strings (no '|'):
/// levels "index:uses^…", patterns "index:equipped:tag,tag^…", attachments "index:tag=True,…^…".
/// </summary>
public class OwnedWeapon
{
	public string uniqueTag;
	public List<OwnedWeaponLevel> levels = new List<OwnedWeaponLevel>();

	public OwnedWeapon(string inUniqueTag)
	{
		uniqueTag = inUniqueTag;
	}

	public OwnedWeapon(string inUniqueTag, string levelsStr, int formerWeaponSkins, string patternsStr, string attachmentsStr)
	{
		uniqueTag = inUniqueTag;
		// Each level record is "index:uses", e.g. "1:12" adds level 1 with 12 uses left.
		foreach (string[] f in Records(levelsStr))
		{
			levels.Add(new OwnedWeaponLevel(uniqueTag, int.Parse(f[0]), int.Parse(f[1])));
		}
		foreach (string[] f in Records(patternsStr))
		{
			OwnedWeaponLevel level = GetLevel(int.Parse(f[0]));
			level.equippedPattern = f[1];
			// Empty entries are dropped, so the record "2:camo:" sets the equipped pattern to
			// "camo" and adds no owned patterns.
			level.patterns.AddRange(f[2].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
		}
		foreach (string[] f in Records(attachmentsStr))
		{
			OwnedWeaponLevel level = GetLevel(int.Parse(f[0]));
			foreach (string a in f[1].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				// Each entry is "tag=True" or "tag=False", the form bool.ToString gives in
				// GetAttachmentsSaveStr, which bool.Parse reads back.
				string[] kv = a.Split('=');
				level.attachments.Add(new OwnedWeaponAttachment(kv[0], bool.Parse(kv[1])));
			}
		}
	}

	/// <summary>
	/// Splits on '^' dropping empty records, then each record on ':'; "0:5^1:3" yields ["0","5"]
	/// and ["1","3"].
	/// </summary>
	static IEnumerable<string[]> Records(string str)
	{
		foreach (string r in str.Split(new char[] { '^' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			yield return r.Split(':');
		}
	}

	/// <summary>
	/// Linear search returning the first level with this index, or null when none has it.
	/// </summary>
	public OwnedWeaponLevel GetLevel(int index)
	{
		foreach (OwnedWeaponLevel level in levels)
		{
			if (level.index == index)
			{
				return level;
			}
		}
		return null;
	}

	public string GetOwnedLevelsStr()
	{
		List<string> parts = new List<string>();
		foreach (OwnedWeaponLevel level in levels)
		{
			parts.Add(level.index + ":" + level.usesLeft);
		}
		return string.Join("^", parts.ToArray());
	}

	public string GetPatternsSaveStr()
	{
		List<string> parts = new List<string>();
		foreach (OwnedWeaponLevel level in levels)
		{
			parts.Add(level.index + ":" + level.equippedPattern + ":" + string.Join(",", level.patterns.ToArray()));
		}
		return string.Join("^", parts.ToArray());
	}

	public string GetAttachmentsSaveStr()
	{
		List<string> parts = new List<string>();
		foreach (OwnedWeaponLevel level in levels)
		{
			List<string> attachments = new List<string>();
			foreach (OwnedWeaponAttachment a in level.attachments)
			{
				attachments.Add(a.GetUniqueTag() + "=" + a.IsEquipped());
			}
			parts.Add(level.index + ":" + string.Join(",", attachments.ToArray()));
		}
		return string.Join("^", parts.ToArray());
	}
}
