/*
 * Two action assets that fail the level through LevelManager and then stop all enemy attacks. They
 * differ only in the flag passed to LevelFailed: false for the died variant and true for the
 * time-out variant.
 */
using System.Collections;
using UnityEngine;

public class ActionLevelFailDied : ScriptableObject, ActionInterface<GameObject>
{
    public IEnumerator Run(GameObject context)
    {
        // Each singleton is null-checked separately, so a missing manager skips only its own step.
        if (SingletonBehaviour<LevelManager>.Instance != null)
            SingletonBehaviour<LevelManager>.Instance.LevelFailed( false );

        if (SingletonBehaviour<AICoordinator>.Instance != null)
            SingletonBehaviour<AICoordinator>.Instance.StopAllEnemiesAttacking();

        yield break;
    }

    public void Finish(GameObject context, bool interrupted)
    {
    }
}

public class ActionLevelFailTimeOut : ScriptableObject, ActionInterface<GameObject>
{
    public IEnumerator Run(GameObject context)
    {
        // Passing true here is the only difference from ActionLevelFailDied.
        if (SingletonBehaviour<LevelManager>.Instance != null)
			SingletonBehaviour<LevelManager>.Instance.LevelFailed( true );

        if (SingletonBehaviour<AICoordinator>.Instance != null)
            SingletonBehaviour<AICoordinator>.Instance.StopAllEnemiesAttacking();

        yield break;
    }

    public void Finish(GameObject context, bool interrupted)
    {
    }
}
