/*
 * Holds inspector settings for populating item UI: a parent, a prefab element, an item category
 * and an icon atlas. The class defines no behaviour and runs in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FrontendItemPopulator : MonoBehaviour
{
	public enum ItemType {
		Weapons,
		Pistol_Upgrades,
		SemiAuto_Upgrades,
		Shotgun_Upgrades,
		MiniGun_Upgrades,
		Stinger_Upgrades,
	}

	public GameObject parentObject;
	public GameObject prefabElement;
	public ItemType whichThings = ItemType.Pistol_Upgrades;
	public UIAtlas iconAtlas;

	private GameObject lastCreated;

}
