#define NT_NOT_GOLDMASTER

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Flow to Endless Runner.
/// A loop of waves with increasing difficulty as time goes on.
/// </summary>
public class FlowEndlessRunnerParameters : FlowParameters
{
    public FlowSortedEndlessChainParameters easyChain;
    public FlowSortedEndlessChainParameters mediumChain;
    public FlowEndlessChainParameters hardChain;
    public FlowParameters introEvent;
    public VendingMachineWaveIdentifierParameters waveIdentifiers;

    /// <summary>
    /// How much to increase the scaling per wave.
    /// 3 means 300% scale up per wave.
    /// </summary>
    public int scalePerWave;

    /// <summary>
    /// How much to multiply the health up per interval
    /// </summary>
    public float healthMultiplierStep;

    /// <summary>
    /// How much to multiply the damage up per interval
    /// </summary>
    public float damageMultiplierStep;

    public GameObject EnemyScaleMonitorPrefab;
    public GameObject EnemyAnalyticsSubmitterPrefab;
    public GameObject FlowFinishReporterPrefab;

    /// <summary>
    /// Shared by all three chains through one generator, so a fixed seed repeats the same sequence
    /// across the whole run.
    /// </summary>
    public int randomSeed;

    override public LevelFlow CreateFlow(Action CompletedDelegate)
    {
        // Endless needs a factory to build its nested chains; callers must use the two-argument
        // overload.
        throw new Exception("Cannot create endless runner flow without a flow factory");
    }

    public LevelFlow CreateFlow(Action CompletedDelegate, LevelFlowFactory flowFactory)
    {
        // Chains play in this order: easy, then medium, then hard. The runner walks the list front
        // to back.
        List<FlowParameters> flowContainer = new List<FlowParameters>();
        flowContainer.Add(easyChain);
        flowContainer.Add(mediumChain);
        flowContainer.Add(hardChain);

        //Set up the endless that we want to work with
        GameObject instantiatedEnemyEndlessPrefab = (GameObject)GameObject.Instantiate(EnemyScaleMonitorPrefab);
        EndlessEnemyScaleUpMonitor endlessMonitor = instantiatedEnemyEndlessPrefab.GetComponent<EndlessEnemyScaleUpMonitor>();
		
		// Each prefab is instantiated before its component is checked, so a missing component
		// throws after the object already exists in the scene.
		if ( endlessMonitor == null ) {
			throw new MissingComponentException("EnemyScaleIncrementor Flow is missing EndlessEnemyScaleUpMonitor component on Enemy Scale Monitor prefab");
		}
		
        endlessMonitor.SetHealthStep(healthMultiplierStep);
        endlessMonitor.SetDamageStep(damageMultiplierStep);
        endlessMonitor.SetWaveStep(scalePerWave);

        //Set up the analytics submitter
        GameObject instantiatedAnalyticsPrefab = (GameObject)GameObject.Instantiate(EnemyAnalyticsSubmitterPrefab);
        EndlessAnalyticsSubmitter analyticsSubmitter = instantiatedAnalyticsPrefab.GetComponent<EndlessAnalyticsSubmitter>();
		
		if ( analyticsSubmitter == null ) {
			throw new MissingComponentException("EnemyScaleIncrementor Flow is missing EndlessAnalyticsSubmitter component on EndlessAnalyticsSubmitter prefab");
		}
		
        //Set up the flow finish reporter
        GameObject finishReporter = (GameObject)GameObject.Instantiate(FlowFinishReporterPrefab);
        FlowFinishReporter flowFinisher = finishReporter.GetComponent<FlowFinishReporter>();
		
		if ( flowFinisher == null ) {
			throw new MissingComponentException("EnemyScaleIncrementor Flow is missing FlowFinishReporter component on EndlessAnalyticsSubmitter prefab");
		}
		
        // Built after the prefab checks, so no generator is made when setup throws.
        RandomNumberGenerator rng = new RandomNumberGenerator(randomSeed);

        //Assign chains in each order
        easyChain.monitor = endlessMonitor;
        easyChain.analytics = analyticsSubmitter;
        easyChain.RandomGen = rng;
        easyChain.IntroEvent = introEvent;
        easyChain.finishReporter = flowFinisher;

        mediumChain.monitor = endlessMonitor;
        mediumChain.analytics = analyticsSubmitter;
        mediumChain.RandomGen = rng;
        mediumChain.IntroEvent = introEvent;
        mediumChain.finishReporter = flowFinisher;

        hardChain.monitor = endlessMonitor;
        hardChain.analytics = analyticsSubmitter;
        hardChain.RandomGen = rng;
        hardChain.IntroEvent = introEvent;
        hardChain.finishReporter = flowFinisher;

        // Must run after the chains are wired and before their flows are built, since each chain
        // reads StartWave and InsertCutscene when it creates its flow.
        PickStartWaveAndModify();

        FlowRunner flowRunner = new FlowRunner(flowContainer, flowFactory);
        // The hard chain and monitor are handed over separately from the runner, so the endless
        // flow can keep using the hard chain beyond the fixed list.
        LevelFlowEndlessRunner flow = new LevelFlowEndlessRunner(flowRunner, flowFactory, hardChain, endlessMonitor);
        flow.Completed = CompletedDelegate;
        // The runner's completion goes to the endless flow, which then raises the caller's
        // Completed.
        flowRunner.SetCompletedDelegate(flow.OnRunnerFinished);

        return flow;
    }

    /// <summary>
    /// Player gets to pick how far in they go before the endless
    /// begins, this is where we work that out and update the flow accordingly
    /// to the start point
    /// </summary>
    private void PickStartWaveAndModify() {
        // Splits the picked wave across the chains by their Flows counts. With easy 5 and medium
        // 4: pick 3 gives easy 3; pick 7 gives easy finished and medium 2; pick 12 gives easy and
        // medium finished and hard 3.
        CustomisationPlayer player = CustomisationPlayer.GetPersistentInstance();
        int pickedStartWave = player.GetEndlessStartModifier();

        //If in easy range of the start wave, just set it and insert cutscene as normal
        if (pickedStartWave <= easyChain.Flows.Count) {
            easyChain.StartWave = pickedStartWave;
            easyChain.InsertCutscene = true;
        }

        //In the medium range
        if (pickedStartWave > easyChain.Flows.Count && pickedStartWave <= (easyChain.Flows.Count + mediumChain.Flows.Count)) {
            easyChain.StartWave = easyChain.Flows.Count; //Essentially means easy is finished
            easyChain.InsertCutscene = false;

            mediumChain.StartWave = pickedStartWave - easyChain.Flows.Count;
            mediumChain.InsertCutscene = true;
        }

        //Endlessness
        else if (pickedStartWave > (easyChain.Flows.Count + mediumChain.Flows.Count)) {
            easyChain.StartWave = easyChain.Flows.Count; //Set to max indicating finished
            easyChain.InsertCutscene = false;

            mediumChain.StartWave = mediumChain.Flows.Count; // max indicates finished
            mediumChain.InsertCutscene = false;

            // Counts past the end of medium, so the first hard wave is 1 when the pick is one past
            // easy plus medium.
            hardChain.StartWave = (pickedStartWave - easyChain.Flows.Count - mediumChain.Flows.Count);
            hardChain.InsertCutscene = true;
        }
    }
}
