/*
 * Builds a flow that waits on a tutorial event check, an inline-edited asset limited in the
 * inspector to TutorialEventCheck.
 */
using System;
using UnityEngine;

public class FlowTutorialCheckParameters : FlowParameters  
{
    [SerializeField, EditInlineNew(new Type[] { typeof(TutorialEventCheck) })]
    ScriptableObject EventChecker;

    public FlowTutorialCheckParameters() { }

    override public LevelFlow CreateFlow(Action CompletedDelegate)
    {
        return new LevelFlowTutorialCheck(EventChecker) { Completed = CompletedDelegate };
    }
}
