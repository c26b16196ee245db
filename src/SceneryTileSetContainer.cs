/*
 * On Awake, finds the scene's EndlessBootstrapper, hands it this container's background and tile
 * lists, then deactivates the geometry of each scenery tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneryTileSetContainer : MonoBehaviour
{
    public List<SceneryTileMeta> sceneryTiles;
    public List<SceneryTileMeta> vendingMachineTilesA;
    public List<SceneryTileMeta> vendingMachineTilesB;
    public BackgroundMeta background;
    public bool isTransition;

    void Awake()
    {
        // With no EndlessBootstrapper in the scene, the cast yields null and the injection calls
        // below throw.
        EndlessBootstrapper endlessBootstrapper = FindObjectOfType(typeof(EndlessBootstrapper)) as EndlessBootstrapper;

        endlessBootstrapper.InjectBackground(background);
        endlessBootstrapper.InjectTilesets(this);

        // Only the sceneryTiles list is deactivated here; vending machine tiles keep their active
        // state.
        for (int i = 0; i < sceneryTiles.Count; i++)
        {
            sceneryTiles[i].geometry.gameObject.SetActive(false);
        }
    }
}
