/*
 * Builds a flow that runs a list of child flows through a FlowRunner created with a
 * LevelFlowFactory.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System;

public class FlowChainParameters : FlowParameters
{
	public List<FlowParameters> Flows;

	/// <summary>
	/// Only the factory overload works; this overload always throws.
	/// </summary>
	public override LevelFlow CreateFlow(System.Action CompletedDelegate)
	{
		throw new Exception("Cannot create chain flow without a flow factory");
	}

	public LevelFlow CreateFlow(System.Action CompletedDelegate, LevelFlowFactory flowFactory)
	{
		// A null list is replaced, on this object, by a single 10-second delay.
		if( Flows == null )
		{
			Flows = new List<FlowParameters>();
			FlowToDelayParameters mDefaultDelay = new FlowToDelayParameters();
			mDefaultDelay.DelayDuration = 10.0F;
			Flows.Add(mDefaultDelay);
		}

		FlowRunner mFlowRunner = new FlowRunner(Flows, flowFactory);
		LevelFlowChain mFlowChain = new LevelFlowChain(mFlowRunner);
		mFlowChain.Completed = CompletedDelegate;
		// The runner's finish goes to the chain's OnRunnerFinished, while the chain's Completed
		// holds CompletedDelegate.
		mFlowRunner.SetCompletedDelegate(mFlowChain.OnRunnerFinished);
		return mFlowChain;
	}
}
