/*
 * An action that starts a fade-out on the target's fade component, if it has one, and finishes in
 * that same step; Finish does nothing, even when interrupted.
 */
using System.Collections;
using UnityEngine;

public class FadeCharacter : ScriptableObject, ActionInterface<GameObject>
{
    public IEnumerator Run(GameObject gameObject)
    {
        FadeCharacterInterface fadeComp = gameObject.GetInterfaceComponent<FadeCharacterInterface>();
        if (fadeComp != null)
        {
            fadeComp.StartFadeOut();
        }
        
        yield break;
    }

    public void Finish(GameObject gameObject, bool interrupted)
    {
        
    }
}
