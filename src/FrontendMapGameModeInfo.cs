/*
 * Base for map entries that stand for a district or game mode: subclasses decide whether they are
 * unlocked, and IsViewable simply mirrors that answer.
 */
using UnityEngine;

public abstract class FrontendMapGameModeInfo : MonoBehaviour, IFrontendMapInfo
{
	public DistrictParameters districtParam;

    public FrontendMapTowerInfo[] towers;

	public FrontendMapCameraController mainCamera;
	public Transform cameraTarget;
	public Transform fingerHome;
	
	abstract public bool IsGameModeUnlocked();
	
	public bool IsHighlightedDistrict
	{
		get
		{
			// The camera tracks its highlight as a GameObject, so compare against this component's
			// object.
			return (mainCamera.currentDistrictHighlight == gameObject);
		}
	}
	
	public bool IsViewable
	{
		get
		{
			return IsGameModeUnlocked();
		}
	}
	
	public void ZoomedIn()
	{
	}
}
