/// <summary>
/// The shop a MelmeLix._ShopItem is listed in.
/// </summary>
public enum Zaldenex_ShopTags
{
	None
}
