using System.Collections.Generic;

/// <summary>
/// One owned level of a weapon (0 = the base weapon): its ammo, bought patterns (skins) and
/// attachments.
/// </summary>
public class OwnedWeaponLevel
{
	public string weaponTag;
	public int index;
	public int usesLeft;
	public string equippedPattern = string.Empty;
	public List<string> patterns = new List<string>();
	public List<OwnedWeaponAttachment> attachments = new List<OwnedWeaponAttachment>();

	public OwnedWeaponLevel(string inWeaponTag, int inIndex, int inUsesLeft)
	{
		weaponTag = inWeaponTag;
		index = inIndex;
		usesLeft = inUsesLeft;
	}
}
