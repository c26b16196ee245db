/*
 * Builds the endless-mode flow sequence. It shuffles the wave flows, follows each with the vending
 * machine flow and a randomly chosen cutscene flow, and hands the list to a FlowRunner wrapped in
 * a LevelFlowEndlessChain. It also copies the start wave, cutscene flag, intro flow, analytics and
 * finish reporter onto the chain. The monitor's OnEndlessWaveComplete becomes the runner's
 * per-flow callback.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System;

public class FlowEndlessChainParameters : FlowParameters
{
	public List<FlowParameters> Flows;
	public List<FlowEndlessNextSectionParameters> CutsceneFlows;
	public FlowVendingMachinesParameters VendingMachineFlowParameters;
	public PlayerController playerController;

	[HideInInspector]public FlowParameters IntroEvent;
	

	[HideInInspector]public RandomNumberGenerator RandomGen;
	[HideInInspector]public EndlessEnemyScaleUpMonitor monitor;
	[HideInInspector]public EndlessAnalyticsSubmitter analytics;
	[HideInInspector]public FlowFinishReporter finishReporter;
	[HideInInspector]public int StartWave = 0;
	
	[HideInInspector]public bool InsertCutscene = false;
	
	public override LevelFlow CreateFlow(System.Action CompletedDelegate)
	{
		throw new System.Exception("Cannot create chain flow without a flow factory");
	}
	
	public LevelFlow CreateFlow(System.Action CompletedDelegate, LevelFlowFactory flowFactory)
	{
		if( Flows == null )
		{
			Flows = new List<FlowParameters>();
			FlowToDelayParameters mDefaultDelay = new FlowToDelayParameters();
			mDefaultDelay.DelayDuration = 10.0F;
			Flows.Add(mDefaultDelay);
		}

		List<FlowParameters> newParams = new List<FlowParameters>(Flows);
		// Shuffle up objects
		for(int i=0; i<newParams.Count; i++)
		{
			// Each slot swaps with a position picked by scaling RandomGen's value by the count;
			// the shuffle works on a copy, so Flows keeps its order.
			int next = (int)((RandomGen.GetValue())*newParams.Count);
			FlowParameters temp = newParams[i];
			newParams[i] = newParams[next];
			newParams[next] = temp;	
		}

		List<FlowParameters> total = new List<FlowParameters>();

		PlayerController player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		

		// insert cinematics into the regular flow list
		for(int i=0; i<Flows.Count; i++)
		{
			// Three entries are added per wave. With Flows [A, B], the list becomes [A', vending,
			// cutscene, B', vending, cutscene], where A' and B' follow the shuffled order.
			total.Add(newParams[i]);
			total.Add(VendingMachineFlowParameters);
			// Cutscene flow objects are shared, so the same one can appear several times and has
			// the player set on it each time.
			FlowEndlessNextSectionParameters nextCutscene = CutsceneFlows[(int)(UnityEngine.Random.value*CutsceneFlows.Count)];
			nextCutscene.playerController = player;
			total.Add(nextCutscene);
		}
		
		FlowRunner mFlowRunner = new FlowRunner(total, flowFactory);

		LevelFlowEndlessChain mFlowChain = new LevelFlowEndlessChain(mFlowRunner);
		mFlowChain.startWave = this.StartWave;
		mFlowChain.insertCutscene = this.InsertCutscene;
		mFlowChain.Completed = CompletedDelegate;
		mFlowChain.analytics = analytics;
	
		mFlowChain.IntroFlow = IntroEvent;

		mFlowChain.flowFinishReporter = finishReporter;
		mFlowRunner.SetCompletedDelegate(mFlowChain.OnRunnerFinished);
		mFlowRunner.SetFlowCompletedDelegate(monitor.OnEndlessWaveComplete);
		return mFlowChain;
	}
}
