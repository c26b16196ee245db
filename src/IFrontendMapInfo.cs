/// <summary>
/// A clickable place on the world map (district, game mode or tower) that the map camera zooms to.
/// </summary>
public interface IFrontendMapInfo
{
	void ZoomedIn();
}
