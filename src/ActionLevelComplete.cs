/*
 * Action asset that tells LevelManager the level is complete and ends at once; Finish does
 * nothing.
 */
using System.Collections;
using UnityEngine;

public class ActionLevelComplete : ScriptableObject, ActionInterface<GameObject>
{
    public IEnumerator Run(GameObject context)
    {
        SingletonBehaviour<LevelManager>.Instance.LevelComplete();
        yield break;
    }

    public void Finish(GameObject context, bool interrupted)
    {
    }
}
