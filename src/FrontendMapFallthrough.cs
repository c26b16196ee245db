/*
 * Map component that holds both camera references; its click handler does nothing.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Map District Info")]
public class FrontendMapFallthrough : MonoBehaviour
{
	public FrontendMapCameraController mainCamera;
	public FrontendWireframeCameraController wireframeCamera;
		
	void OnClick()
	{
	}
}
