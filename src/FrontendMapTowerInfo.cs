/*
 * Represents one tower on the frontend map and links it to its district, the map camera and a
 * wireframe tower view. Clicking an endless tower zooms to it when its district is unlocked.
 * Clicking a campaign tower works only inside the highlighted district, where it updates the
 * highlights and the wireframe. SetupWireframeTower is the shared step after a zoom or a
 * highlight: it sets up the wireframe, picks a floor, feeds the friend progress populator and then
 * notifies the camera. Progress queries go to the LevelProgressionData singleton, each with 0 as
 * the first argument.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Map Tower Info")]
public class FrontendMapTowerInfo : MonoBehaviour, IFrontendMapInfo
{
	public FrontendMapCameraController mainCamera;
	public FrontendMapGameModeInfo district;
	public GameObject towerObject;
	public Transform cameraTarget;
    public TowerParameters towerParameters;
	public FrontendWireframeTower wireframeTower;

	private FriendProgressTowerPopulator friendProgressTowerPopulator;

    public LevelType levelType;
    public GameObject ifhavedone;

    public bool reference_GameModeUnlocked
    {
        get
        {
            return district.IsGameModeUnlocked();
        }
    }

    public bool HasPlayableLevels
    {
        get
        {
            // True when at least one floor of this tower in this district is unlocked.
            return SingletonBehaviour<LevelProgressionData>.Instance.GetUnlockedFloorCount(0, district.districtParam.Index, towerParameters.TowerIndex) > 0;
        }
    }

    public bool IsHighlightedTower
    {
        get
        {
            return (gameObject == mainCamera.currentTowerHighlight);
        }
    }

    public bool IsInHighlightedDistrict
    {
        get
        {
            return (district.gameObject == mainCamera.currentDistrictHighlight);
        }
    }

    public string StarTotalString
    {
        get
        {
            int starCount = SingletonBehaviour<LevelProgressionData>.Instance.GetTowerStarCount(0, district.districtParam.Index, towerParameters.TowerIndex);
            // Each floor can award five stars; for example, 10 floors with 23 stars earned gives
            // "23/50".
            int maxStars = towerParameters.TotalFloorCount * 5;
            return starCount + "/" + maxStars;
        }
    }

    public bool IsCurrentFloorUnlocked
    {
        get
        {
            return wireframeTower.IsCurrentFloorUnlocked;
        }
    }

    public bool IsCurrentTowerWillComming
    {
        get
        {
            return wireframeTower.ifWillComming;
        }
    }

    void Awake()
    {
        // A missing parameters asset is only logged; Awake carries on.
        if (towerParameters == null)
        {
            NTExtensions.LogErrorTime("No Tower Parameters assigned");
        }

        // Without a wireframe tower, the completion marker and the friend populator are left
        // untouched.
        if (wireframeTower == null)
        {
            return;
        }

        // The last floor index is TotalFloorCount - 1; once that floor is complete the ifhavedone
        // marker is shown, and otherwise it is hidden.
        if (SingletonBehaviour<LevelProgressionData>.Instance.IsFloorCompleted(0, towerParameters.towerDistrict, towerParameters.TowerIndex, towerParameters.TotalFloorCount - 1))
        {
            ifhavedone.SetActive(true);
        }
        else
        {
            ifhavedone.SetActive(false);
        }


        // Cached for SetupWireframeTower, which skips the friend progress update when this is
        // null.
        friendProgressTowerPopulator = wireframeTower.cameraCtrl_wireframe.FriendProgressTowerPopulator;
        if (friendProgressTowerPopulator == null)
        {
            Debug.LogError("No Tower Progress populator available");
        }
    }

    private void RefurshIFcomplete()
    {
    }

	void OnClick()
	{
        // Endless towers skip highlighting and zoom straight in, passing the tower and district
        // targets along with their ZoomedIn callbacks.
        if (levelType == LevelType.Endless)
        {
            if (district.IsGameModeUnlocked())
            {
                // towerObject's name is passed to the camera, so a missing object aborts the
                // click.
                if (towerObject == null)
                    return;

                mainCamera.OnClickOnTower(this, cameraTarget, towerObject.name, ZoomedIn, district, district.cameraTarget, district.fingerHome, district.ZoomedIn, district.districtParam.Index, levelType);
            }
        }
        else
        {
            // Campaign towers respond only within the currently highlighted district; clicks
            // elsewhere do nothing.
            if (IsInHighlightedDistrict)
            {
                #region ifhavedone
               
                // Unlike Awake, this can only switch the marker on, never off.
                if (SingletonBehaviour<LevelProgressionData>.Instance.IsFloorCompleted(0, towerParameters.towerDistrict, towerParameters.TowerIndex, towerParameters.TotalFloorCount - 1))
                {
                    ifhavedone.SetActive(true);
                }
                #endregion
                mainCamera.SetHighlights(district, this);
                SetupWireframeTower();
            }
        }
	}
	
	public void ZoomToTower(bool isEndless = false)
	{
        // Passes ZoomedIn, which runs SetupWireframeTower, alongside the district's own target and
        // callback.
        mainCamera.ZoomToTower(this, district.cameraTarget, district, district.fingerHome, gameObject.name, ZoomedIn, district.cameraTarget, district.ZoomedIn, isEndless);
	}

	public void SetupWireframeTower()
	{
        // Stays 0 when the wireframe or the parameters are missing, and is still passed to the
        // populator in that case.
        int _floorIndex = 0;
		if (wireframeTower != null && towerParameters != null)
		{
			wireframeTower.SetupTower(towerParameters.TowerDisplayName, towerParameters.TowerName, towerParameters.TotalFloorCount,levelType);
            if (levelType == LevelType.MainCampaign)
            {
                // The campaign prefers the last visited floor; -1 means none was recorded, so the
                // next unlocked floor is used instead.
                _floorIndex = SingletonBehaviour<LevelManager>.Instance.GetLastVisitedFloorForTower(district.districtParam.Index,towerParameters.TowerIndex);
               
                if (_floorIndex== -1)
                {
                    SingletonBehaviour<LevelProgressionData>.Instance.GetNextUnlockedFloorForTower(district.districtParam.Index, towerParameters.TowerIndex, out _floorIndex);
                }
            }
            else
            {
                // Non-campaign modes always start on floor 0.
                _floorIndex = 0;
            }
			wireframeTower.SetSpecificFloor(_floorIndex);
		}

        // Friend progress is not shown while the camera is at the Endless level.
        if (friendProgressTowerPopulator != null && mainCamera.GetCurrentLevel() != FrontendMapCameraController.Level.Endless)
        {
            friendProgressTowerPopulator.SetTower(district.districtParam.Index, towerParameters.TowerIndex,_floorIndex, towerParameters.TotalFloorCount);
        }

        // Fired last, after the wireframe and the populator have been updated.
        mainCamera.FireTowerHighlightChanged();
	}
	
	public void ZoomedIn()
	{
		SetupWireframeTower();
	}
}
