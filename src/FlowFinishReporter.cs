/*
 * Forwards any flow finish to this object's PlayMaker FSM as a "FlowFinished" event.
 */
using UnityEngine;


public class FlowFinishReporter : MonoBehaviour 
{
	PlayMakerFSM fsm;
	
	void Awake()
	{
		fsm = gameObject.GetComponent<PlayMakerFSM>();
	}

	public void OnFlowFinish( FlowParameters parameters )
	{
		fsm.Fsm.Event("FlowFinished");
	}
}
