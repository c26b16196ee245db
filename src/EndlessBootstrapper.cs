using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets up an endless level's scenery from the tile sets its scenes hand in: the background is
/// shown, and the tiles are kept (hidden) for the level to lay out.
/// </summary>
public class EndlessBootstrapper : MonoBehaviour
{
	public BackgroundMeta Background;
	public List<SceneryTileMeta> SceneryTiles = new List<SceneryTileMeta>();
	public List<SceneryTileMeta> VendingMachineTiles = new List<SceneryTileMeta>();

	public void InjectBackground(BackgroundMeta background)
	{
		Background = background;
		if (background != null && background.geometry != null)
		{
			background.geometry.SetActive(true);
		}
	}

	public void InjectTilesets(SceneryTileSetContainer container)
	{
		SceneryTiles.AddRange(container.sceneryTiles);
		VendingMachineTiles.AddRange(container.vendingMachineTilesA);
		VendingMachineTiles.AddRange(container.vendingMachineTilesB);
	}
}
