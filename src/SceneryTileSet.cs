/*
 * Holds lists of scenery tile metadata as a ScriptableObject asset and looks tiles up by ID with
 * linear searches, returning null when no tile matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneryTileSet : ScriptableObject
{
	public List<SceneryTileMeta> Tiles;
    public List<SceneryTileMeta> VendingMachineTilesA;
    public List<SceneryTileMeta> VendingMachineTilesB;


	public SceneryTileMeta GetTile( int ID )
	{
        // The first entry whose TileID equals ID is returned, so with duplicate IDs the earlier
        // entry wins.
        foreach (SceneryTileMeta stm in Tiles)
        {
            if (stm.TileID == ID)
                return stm;
        }
		return null;
	}

    public SceneryTileMeta GetVendingMachineTile(int ID)
    {
        foreach (SceneryTileMeta stm in VendingMachineTilesA)
        {
            if (stm.TileID == ID)
                return stm;
        }
        // List A is searched completely before list B, so an ID present in both resolves to the A
        // entry.
        foreach (SceneryTileMeta stm in VendingMachineTilesB)
        {
            if (stm.TileID == ID)
                return stm;
        }

        return null;
    }
}
