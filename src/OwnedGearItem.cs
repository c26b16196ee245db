/// <summary>
/// An owned vest or accessory; a vest wears out one charge per level played.
/// </summary>
public class OwnedGearItem
{
	public string uniqueTag;
	public int charges;
	public int shieldProtection;
}
