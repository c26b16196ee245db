/// <summary>
/// A pickup's data asset; builds the runtime pickup.
/// </summary>
public interface IPickupDef
{
	IPickup Create();
}
