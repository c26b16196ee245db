using UnityEngine;

/// <summary>
/// One scenery tile of an endless level: its id and its geometry in the scene.
/// </summary>
[System.Serializable]
public class SceneryTileMeta
{
	public int TileID;
	public Transform geometry;
}
