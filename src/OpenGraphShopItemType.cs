/// <summary>
/// Kinds of shop item that can be shared as Open Graph objects; the lower-cased name is the type id.
/// </summary>
public enum OpenGraphShopItemType
{
	None,
	Unknown,
	Weapon,
	Vest,
	Tattoo
}
