/*
 * Instantiates the FSM prefab and wraps its PlayMakerFSM component in a flow that calls the
 * completion delegate.
 */
using System;
using UnityEngine;

public class FlowRunFSMParameters : FlowParameters
{
    public FlowRunFSMParameters() { }
    public GameObject fsmPrefab;

    override public LevelFlow CreateFlow(Action CompletedDelegate) {
        GameObject InstantiatedFSM = (GameObject)GameObject.Instantiate(fsmPrefab);
        PlayMakerFSM FSM = null;

        // If the instance has no PlayMakerFSM component, FSM stays null and is passed to the flow
        // as null.
        if (InstantiatedFSM != null)
        {
            FSM = InstantiatedFSM.GetComponent<PlayMakerFSM>();
        }

        LevelFlow flow = new LevelFlowRunFSM(FSM);

        flow.Completed = CompletedDelegate;

        return flow;
    }
}
