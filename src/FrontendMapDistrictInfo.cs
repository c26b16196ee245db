/*
 * District map entry that is always unlocked, so every click asks the map camera to focus this
 * district by its index.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Map District Info")]
public class FrontendMapDistrictInfo : FrontendMapGameModeInfo
{
	public override bool IsGameModeUnlocked()
	{
		return true;
	}

	public void OnClick()
	{
		if(IsGameModeUnlocked())
		{
            mainCamera.OnClickOnDistrict(this, cameraTarget, fingerHome, ZoomedIn, districtParam.Index);
		}
	}
}
