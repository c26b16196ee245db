/// <summary>
/// An attachment bought for one weapon level, and whether it is fitted.
/// </summary>
public class OwnedWeaponAttachment
{
	string uniqueTag;
	bool equipped;

	public OwnedWeaponAttachment(string inUniqueTag, bool inEquipped)
	{
		uniqueTag = inUniqueTag;
		equipped = inEquipped;
	}

	public string GetUniqueTag()
	{
		return uniqueTag;
	}

	public bool IsEquipped()
	{
		return equipped;
	}

	public void SetEquipped(bool inEquipped)
	{
		equipped = inEquipped;
	}
}
