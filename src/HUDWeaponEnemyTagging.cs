/*
 * Draws a crosshair over each enemy tagged during weapon selection mode, keeping it at the enemy's
 * screen position. The Triggered event supplies the crosshair prefab, and NewEnemyTagged appends
 * enemies to the list. Update grows a pool of crosshair instances to match the list, then
 * positions and colours them every frame. Expired clears the list, destroys the instances and
 * drops the prefab, so nothing draws until the next trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDWeaponEnemyTagging : MonoBehaviour
{
	public Camera UICamera;
	public string crosshairBoneName = "head";
	public Color crosshairColour = Color.gray;
	public Color crosshairKillColour = Color.red;

	private Camera mainCamera;
	private GameObject crosshairPrefab;
	private List<WeaponSelectionMode.TaggedEnemy> taggedEnemies = new List<WeaponSelectionMode.TaggedEnemy>();
	private List<GameObject> crosshairs = new List<GameObject>();

	#region Monobehaviour
	private void Start()
	{
		mainCamera = GameObject.FindWithTag("MainCamera").camera;
		// These are static events, so OnDestroy must remove the handlers or a destroyed component
		// would still receive calls.
		WeaponSelectionMode.Triggered += Triggered;
		WeaponSelectionMode.NewEnemyTagged += NewEnemyTagged;
		WeaponSelectionMode.Expired += Cleanup;
	}

	private void OnDestroy()
	{
		WeaponSelectionMode.Triggered -= Triggered;
		WeaponSelectionMode.NewEnemyTagged -= NewEnemyTagged;
		WeaponSelectionMode.Expired -= Cleanup;
	}

	private void Update()
	{
		if (crosshairPrefab == null) {
			return;
		}

		for (int i = 0; i < taggedEnemies.Count; i++) {
			// Crosshairs are created lazily, one per tagged enemy by index, and reused; the pool
			// only grows until Cleanup.
			if (crosshairs.Count < i + 1) {
				GameObject g = Instantiate(crosshairPrefab) as GameObject;
				g.transform.parent = transform;
				g.transform.localScale = crosshairPrefab.transform.localScale;
				crosshairs.Add(g);
			}
			crosshairs[i].transform.position = TransformWorldPointToHUDPoint(GetCrosshairPosition(taggedEnemies[i].Enemy.transform));
			Color c = taggedEnemies[i].PotentialKill ? crosshairKillColour : crosshairColour;
			crosshairs[i].GetComponentInChildren<UISprite>().color = c;
			UILabel label = crosshairs[i].GetComponentInChildren<UILabel>();
			label.color = c;
			// The count shows only for repeated tags; an enemy tagged 3 times shows "3", one
			// tagged once shows nothing.
			label.text = taggedEnemies[i].TagCount > 1 ? taggedEnemies[i].TagCount.ToString() : string.Empty;
		}
	}
	#endregion

	private Vector3 GetCrosshairPosition(Transform t)
	{
		// When no child with the bone name is found, the enemy's root position is used instead.
		Transform bone = t.FindRecursively(crosshairBoneName);
		if (bone != null) {
			return bone.position;
		}
		return t.position;
	}

	private Vector3 TransformWorldPointToHUDPoint(Vector3 worldPoint)
	{
		// The point is projected to screen space through the main camera, its depth is zeroed,
		// then it is mapped back through the UI camera so the crosshair sits on the HUD plane.
		Vector3 posInScreenPoints = mainCamera.WorldToScreenPoint(worldPoint);
		posInScreenPoints.z = 0.0f;
		return UICamera.ScreenToWorldPoint(posInScreenPoints);
	}

	private void Triggered(SmartBombData data)
	{
		crosshairPrefab = data.CrosshairTargetPrefab;
	}

	private void NewEnemyTagged(WeaponSelectionMode.TaggedEnemy enemy)
	{
		taggedEnemies.Add(enemy);
	}

	private void Cleanup()
	{
		taggedEnemies.Clear();
		crosshairPrefab = null;
		foreach (GameObject g in crosshairs) {
			if (g != null) {
				Destroy(g);
			}
		}
		crosshairs.Clear();
	}
}
