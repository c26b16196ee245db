/*
 * Forces an immediate save of the persistent player on click, or does nothing without one.
 */
using UnityEngine;

public class FrontendForcePlayerSaveButton : MonoBehaviour
{
    private void OnClick()
    {
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        if (player == null)
        {
            return;
        }
        player.ForceSave();
    }
}
