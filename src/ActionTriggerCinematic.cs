/*
 * Action that finds the first object carrying the configured tag and enables its PlayCinematicShot
 * component. It logs an error and stops when the object or the component is missing. Run finishes
 * in one step, and Finish does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ActionTriggerCinematic : ScriptableObject, ActionInterface<GameObject>
{
    [ShowAsTag]
    public string CinematicObjectTag = null;
    
    public IEnumerator Run( GameObject gameObject)
    {
        // An invalid tag ends the action before any lookup is made.
        if( !CinematicObjectTag.IsTagValid() )
            yield break;
      
        GameObject cinematicObject = GameObject.FindGameObjectWithTag(CinematicObjectTag);

        if( cinematicObject == null )
        {
            (name + " failed to find cinematic object with tag: " + CinematicObjectTag).LogErrorTime();
            yield break;
        }

        // Make sure the object has a PlayCinematicShot component.
        PlayCinematicShot cinematic = cinematicObject.GetComponent<PlayCinematicShot>();

        if( cinematic == null )
        {
            (name + " failed to find PlayCinematicShot component within " + cinematicObject.name).LogErrorTime();
            yield break;
        }

        // And enable it.
        cinematic.enabled = true;
    }
    
    public void Finish(GameObject gameObject, bool interrupted)
    {
        
    }
}
