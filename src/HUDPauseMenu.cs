/*
 * Fills the pause menu's tower and floor labels once, in upper case, from LevelManager's current
 * display names.
 */
using UnityEngine;

public class HUDPauseMenu : MonoBehaviour 
{
    public UILabel TowerNameLabel;
    public UILabel FloorNameLabel;

	// Use this for initialization
	void Start () 
    {
        TowerNameLabel.text = LevelManager.Instance.GetCurrentTowerDisplayName().ToUpper();
        FloorNameLabel.text = LevelManager.Instance.GetCurrentFloorDisplayName().ToUpper();
    }
}
