/*
 * Action asset that revives the PlayerController on the Player-tagged object, turns off cinematic
 * mode on behalf of LevelManager, and then stops all enemy attacks. Cinematic mode is only touched
 * when a player is found.
 */
using System.Collections;
using UnityEngine;

public class ActionLevelAttemptRevive : ScriptableObject, ActionInterface<GameObject>
{
    public IEnumerator Run(GameObject context)
    {
        // Revive player
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if( playerObj != null )
        {
            PlayerController pc = playerObj.GetComponent<PlayerController>();
            pc.Revive();

            // Disable cinematic mode
            Singleton<CinematicMode>.Instance.SetCinematicMode(false, SingletonBehaviour<LevelManager>.Instance);
        }

        // Stop enemies attacking
        if (SingletonBehaviour<AICoordinator>.Instance != null)
            SingletonBehaviour<AICoordinator>.Instance.StopAllEnemiesAttacking();

        // The coroutine ends on its first step, with no waiting.
        yield break;
    }

    /// <summary>
    /// There is nothing to undo on interruption, because Run completes in a single step.
    /// </summary>
    public void Finish(GameObject context, bool interrupted)
    {
    }
}
