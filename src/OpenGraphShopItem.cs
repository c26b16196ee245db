/// <summary>A shop item by its swrve ID, bought in one of the shops.</summary>
public class OpenGraphShopItem : OpenGraphObject
{
	public OpenGraphShopItem(string swrveID, OpenGraphShopItemType type) : base(type.ToTypeId(), swrveID)
	{
	}

	public void Buy()
	{
		PostAction("buy", false, null);
	}
}
