/*
 * Builds the flow that plays the intro cinematic found on the object tagged "IntroCinematic". If
 * that object or its PlayCinematicShot component is missing, it returns a skip flow that still
 * carries the completion delegate.
 */
using System;
using UnityEngine;

public class FlowPlayIntroCinematicParameters : FlowParameters
{
    public FlowPlayIntroCinematicParameters() { }


	override public LevelFlow CreateFlow(Action CompletedDelegate )
	{
        GameObject cinematicObject = GameObject.FindGameObjectWithTag("IntroCinematic");
        PlayCinematicShot cinematic = null;

        if (cinematicObject != null) {
            cinematic = cinematicObject.GetComponent<PlayCinematicShot>();
        }

        if (cinematic != null) {
			LevelFlowIntroCinematic flow = new LevelFlowIntroCinematic(cinematic);
            // The cinematic's Finished event completes the flow. Each call adds one more
            // subscription to the same component.
            cinematic.Finished += flow.OnCinematicComplete;
            flow.Completed = CompletedDelegate;
			return flow;
		} else {
            return new LevelFlowSkip() { Completed = CompletedDelegate };
        }
    }
}
