/*
 * Builds one stage of the endless mode as its own FlowRunner. Each entry of Flows is followed by
 * the vending machine step and a randomly picked transition. The runner is wrapped in a
 * LevelFlowSortedEndlessChain. The hidden fields must be assigned before CreateFlow, as
 * FlowEndlessRunnerParameters does. They carry the start wave, the cutscene flag, analytics, the
 * intro and the finish reporter into that chain, and the scale monitor hears every completed step.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Flow that manages a loop of waves
/// </summary>
public class FlowSortedEndlessChainParameters : FlowParameters {
    public List<FlowParameters> Flows;
	public FlowVendingMachinesParameters VendingMachineFlowParameters;
    public List<FlowEndlessNextSectionParameters> CutsceneFlows;

	[HideInInspector]
	public FlowParameters IntroEvent;
	[HideInInspector]
	public RandomNumberGenerator RandomGen;
	[HideInInspector]
	public EndlessEnemyScaleUpMonitor monitor;
	[HideInInspector]
	public EndlessAnalyticsSubmitter analytics;
    [HideInInspector]
    public FlowFinishReporter finishReporter;
	[HideInInspector]
	public int StartWave = 0;
	[HideInInspector]
	public bool InsertCutscene = false;
	
    /// <summary>
    /// A factory is required, so only the two-argument overload works.
    /// </summary>
    override public LevelFlow CreateFlow(Action CompletedDelegate) {
        throw new Exception("Cannot create chain flow without a flow factory");
    }

    public LevelFlow CreateFlow(Action CompletedDelegate, LevelFlowFactory flowFactory) {

        // The field itself is replaced, so this asset keeps a single 10-second delay as its flow
        // list.
        if (Flows == null) {
            Flows = new List<FlowParameters>();
            FlowToDelayParameters emptyFlow = new FlowToDelayParameters();
            emptyFlow.DelayDuration = 10.0f;
            Flows.Add(emptyFlow);
        }

		if ( VendingMachineFlowParameters == null ) {
			// Only logs. The null still goes into the list, and FlowRunner skips null entries.
			NTExtensions.LogErrorTime("You failed to provide vending machine flow parameters");
		}

        List<FlowParameters> flowContainer = new List<FlowParameters>();

        // Needs an object tagged "Player" with a PlayerController.
        PlayerController player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		
		// Each flow yields three runner entries, so four flows give twelve: flow, vending,
		// transition, repeated.
		for ( int i = 0; i < Flows.Count; ++ i ) {
			flowContainer.Add(Flows[i]);
			flowContainer.Add(VendingMachineFlowParameters);
			// CutsceneFlows must be non-empty. With 3 transitions and a random value of 0.7, the
			// index is (int)2.1, so 2.
			FlowEndlessNextSectionParameters chosenTransition = CutsceneFlows[(int)(UnityEngine.Random.value*CutsceneFlows.Count)];
            // The same transition asset can be picked several times, and it is the shared asset
            // whose player reference is set.
            chosenTransition.playerController = player;
			flowContainer.Add(chosenTransition);
		}

		FlowRunner flowRunner = new FlowRunner(flowContainer, flowFactory);
        LevelFlowSortedEndlessChain flow = new LevelFlowSortedEndlessChain(flowRunner);
        flow.Completed = CompletedDelegate;
		flow.startWave = StartWave;
		flow.insertCutscene = InsertCutscene;
		flow.analytics = analytics;
		flow.IntroFlow = IntroEvent;
        flow.flowFinishReporter = finishReporter;
        flowRunner.SetCompletedDelegate(flow.OnRunnerFinished);
		// monitor must be set. It is called after every entry, including vending and transition
		// steps.
		flowRunner.SetFlowCompletedDelegate(monitor.OnEndlessWaveComplete);

        return flow;
    }
}
