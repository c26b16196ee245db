/*
 * Restarts by reloading the level just played. It then passes the player's HasTemporaryTest result
 * to AutoCtrol's DoUmenPerkMethod and calls RetUseTime.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Restart Level")]
public class FrontendRestartLevel : FrontendLoadLatestLevel
{
    protected override void LoadLevel ()
    {
        SingletonBehaviour<LevelManager>.Instance.LoadLevelJustPlayed ();
        string perk = CustomisationPlayer.GetPersistentInstance ().HasTemporaryTest ();
        SingletonBehaviour<AutoCtrol>.Instance.DoUmenPerkMethod (perk);
        SingletonBehaviour<AutoCtrol>.Instance.RetUseTime ();
    }
}
