/*
 * Action that, when run, tells its assigned SequentialAudio to finish and completes in that same
 * step; finishing or interrupting the action does nothing.
 */
using System.Collections;
using UnityEngine;

public class ActionFinishSequentialAudio : ScriptableObject, ActionInterface<GameObject>
{
    public SequentialAudio AudioToFinish;

    public ActionFinishSequentialAudio()
    {
    }

    public IEnumerator Run(GameObject context)
    {
        AudioToFinish.FinishSequentialAudio();

        yield break;
    }

    public void Finish(GameObject context, bool interrupted)
    {
    }
}
