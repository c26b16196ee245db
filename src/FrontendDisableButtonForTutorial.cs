/*
 * Disables the UIButton on this object while the player has not yet finished the first twenty
 * minutes and the level just played is not endless and is either district 0, tower 0 (any floor)
 * or district 0, tower 1, floor 0.
 */
using UnityEngine;

public class FrontendDisableButtonForTutorial : MonoBehaviour {
    // 新手阶段的前几关禁用按钮
    void Start () {
        CurrentLevelData levelData = SingletonBehaviour<LevelManager>.Instance.justPlayedLevel;
        CustomisationPlayer cPlayer = CustomisationPlayer.GetPersistentInstance();
        if (!cPlayer.HasCompletedFirstTwentyMinutes && !levelData.IsEndless)
        {
            if ((levelData.DistrictIndex == 0 && levelData.TowerIndex == 0) || (levelData.DistrictIndex == 0 && levelData.TowerIndex == 1 && levelData.FloorIndex == 0))
            {
                UIButton daButton = GetComponent<UIButton>();
                daButton.isEnabled = false;
            }
        }
    }
}
