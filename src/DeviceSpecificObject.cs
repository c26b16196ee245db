using UnityEngine;

/// <summary>
/// Creates, as a child, the prefab made for the device's quality level (the last one serves the
/// levels above it) and tells its listener once it exists.
/// </summary>
public class DeviceSpecificObject : MonoBehaviour
{
	public delegate void DeviceSpecificObjectInstantiated();

	public GameObject[] prefabsByQuality;
	public DeviceSpecificObjectInstantiated dsoInstantiated;

	GameObject instance;

	void Start()
	{
		if (prefabsByQuality == null || prefabsByQuality.Length == 0)
		{
			return;
		}
		GameObject prefab = prefabsByQuality[Mathf.Min(QualitySettings.GetQualityLevel(), prefabsByQuality.Length - 1)];
		instance = (GameObject)Instantiate(prefab);
		instance.name = prefab.name + "(Clone)";
		instance.transform.parent = transform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localRotation = Quaternion.identity;
		if (dsoInstantiated != null)
		{
			dsoInstantiated();
		}
	}
}
