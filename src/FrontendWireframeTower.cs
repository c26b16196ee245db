/*
 * Builds the wireframe view for one map tower and tracks the selected floor. SetupTower must run
 * first: it stores the floor count and level type, finds the tower's district and index by
 * matching towerName among the scene's FrontendMapTowerInfo objects, places the floor pieces and
 * sets up the camera. SetSpecificFloor then recolours floors through IsFloorUnlocked, moves the
 * camera and refreshes the scroll buttons.
 */
using UnityEngine;

/// <summary>
/// The wireframe view of the tower picked on the map: one floor piece per floor, coloured by
/// whether it is unlocked, and the selected floor followed by the wireframe camera.
/// </summary>
public class FrontendWireframeTower : MonoBehaviour
{
	public FrontendWireframeCameraController cameraCtrl_wireframe;
	public FrontendWireframeFloor[] floors;
	public UILabel towerNameLabel;
	public UILabel floorLabel;
	public float floorHeight = 1.0f;
	public int cameraStartMoveFloor = 2;
	public int cameraStopMoveFloor = 10;

	int floorCount;
	int districtIndex = -1;
	int towerIndex = -1;
	LevelType levelType;

	public int CurrentFloor { get; private set; }
	public int FloorCount { get { return floorCount; } }

	/// <summary>A tower with no floors yet is one still to come.</summary>
	public bool ifWillComming { get { return floorCount == 0; } }

	public bool IsCurrentFloorUnlocked { get { return IsFloorUnlocked(CurrentFloor); } }

	public void SetupTower(string displayName, string towerName, int inFloorCount, LevelType inLevelType)
	{
		floorCount = inFloorCount;
		levelType = inLevelType;
		// Both are reset so that a name with no match leaves them at -1, which makes
		// IsFloorUnlocked report every in-range floor as unlocked.
		districtIndex = towerIndex = -1;
		foreach (FrontendMapTowerInfo info in FindObjectsOfType<FrontendMapTowerInfo>())
		{
			if (info.towerParameters != null && info.towerParameters.TowerName == towerName)
			{
				districtIndex = info.towerParameters.towerDistrict;
				towerIndex = info.towerParameters.TowerIndex;
			}
		}
		if (towerNameLabel != null)
		{
			towerNameLabel.text = displayName;
		}
		for (int i = 0; floors != null && i < floors.Length; ++i)
		{
			// Pieces past floorCount, or whose instance creation returns false, are hidden. Kept
			// pieces stack by floorHeight, so floor 3 with a height of 1.5 sits at y 4.5.
			if (i < floorCount && floors[i].CreateFloorInstance(gameObject))
			{
				floors[i].PositionFloor(new Vector3(0f, i * floorHeight, 0f));
			}
			else
			{
				floors[i].HideFloor();
			}
		}
		if (cameraCtrl_wireframe != null)
		{
			cameraCtrl_wireframe.SetupCamera(this, cameraStartMoveFloor, cameraStopMoveFloor, floorHeight);
		}
	}

	public bool IsFloorUnlocked(int floor)
	{
		if (floor < 0 || floor >= floorCount)
		{
			return false;
		}
		// Progression is consulted only for main-campaign towers that were matched by name.
		if (levelType != LevelType.MainCampaign || districtIndex < 0)
		{
			return true;
		}
		return SingletonBehaviour<LevelProgressionData>.Instance.IsUnlock(0, districtIndex, towerIndex, floor);
	}

	public void SetSpecificFloor(int floor)
	{
		// Out-of-range requests are clamped: 12 on a 10-floor tower becomes 9, and any floor on a
		// tower with no floors becomes 0.
		CurrentFloor = Mathf.Clamp(floor, 0, Mathf.Max(0, floorCount - 1));
		for (int i = 0; floors != null && i < floors.Length && i < floorCount; ++i)
		{
			if (cameraCtrl_wireframe != null)
			{
				floors[i].SetFloorColour(IsFloorUnlocked(i) ? cameraCtrl_wireframe.floorUnlockedColour : cameraCtrl_wireframe.floorLockedColour);
			}
		}
		if (floorLabel != null)
		{
			floorLabel.text = (CurrentFloor + 1).ToString();
		}
		if (cameraCtrl_wireframe != null)
		{
			cameraCtrl_wireframe.SetCameraAtDirectFloor(CurrentFloor, floorHeight);
			if (cameraCtrl_wireframe.scrollUpButton != null) cameraCtrl_wireframe.scrollUpButton.SetVisibility();
			if (cameraCtrl_wireframe.scrollDownButton != null) cameraCtrl_wireframe.scrollDownButton.SetVisibility();
		}
	}
}
