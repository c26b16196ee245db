using UnityEngine;

/// <summary>
/// Spawns damage numbers on the HUD: the world point is projected through the main camera and
/// placed under this object on the UI camera; the number's HUDDamageNumberInterface gets the damage.
/// </summary>
public class HUDDamageNumbersController : MonoBehaviour
{
	public Camera UICamera;

	private Camera mainCamera;

	public GameObject SpawnNumber(GameObject prefab, float damage, Vector3 worldPosition)
	{
		if (prefab == null)
		{
			return null;
		}
		if (mainCamera == null)
		{
			GameObject cameraObject = GameObject.FindWithTag("MainCamera");
			mainCamera = cameraObject != null ? cameraObject.camera : null;
		}
		GameObject number = Instantiate(prefab) as GameObject;
		number.transform.parent = transform;
		number.transform.localScale = prefab.transform.localScale;
		if (mainCamera != null && UICamera != null)
		{
			Vector3 screenPoint = mainCamera.WorldToScreenPoint(worldPosition);
			screenPoint.z = 0f;
			number.transform.position = UICamera.ScreenToWorldPoint(screenPoint);
		}
		number.ForEachComponent<HUDDamageNumberInterface>(n => n.SetDamage(damage));
		return number;
	}
}
