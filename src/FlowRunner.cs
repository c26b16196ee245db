/*
 * Runs a list of flow parameter assets in order, one at a time. StartFlow asks the factory for a
 * LevelFlow, passing OnFlowCompleted as its callback. Each completion notifies every
 * flow-completed subscriber with the finished parameters, then starts the next non-null entry.
 * After the last entry, the completion delegate fires once. WaveNum counts the started entries
 * whose IsWave is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlowRunner
{
    public int WaveNum {
        get;
        private set;
    }

    private int CurrentFlowIndex;
    private List<FlowParameters> LevelFlows;
    /// <summary>
    /// The stub lets Update and Cancel be called before Start.
    /// </summary>
    private LevelFlow CurrentFlow = new LevelFlowStub();
    private Action CompletedDelegate;
    private Action<FlowParameters> FlowCompletedDelegate;
    private LevelFlowFactory FlowFactory;

    public FlowRunner(IEnumerable<FlowParameters> inFlowContainer, LevelFlowFactory flowFactory)
    {
        FlowFactory = flowFactory;
        LevelFlows = inFlowContainer.ToList();
    }

    /// <summary>
    /// Replaces the delegate, while the flow-completed delegate below accumulates subscribers.
    /// </summary>
    public void SetCompletedDelegate(Action inDelegate)
    {
        CompletedDelegate = inDelegate;
    }

    public void SetFlowCompletedDelegate(Action<FlowParameters> inDelegate)
    {
        FlowCompletedDelegate += inDelegate;
    }

    public void UnsetFlowCompletedDelegate(Action<FlowParameters> inDelegate)
    {
        FlowCompletedDelegate -= inDelegate;
    }

    /// <summary>
    /// Indices aren't adjusted. Inserting at or below CurrentFlowIndex shifts the running entry, so
    /// OnFlowCompleted would report and advance from the wrong item.
    /// </summary>
    public void InsertFlowParameters(int index, FlowParameters inFlow) {
        LevelFlows.Insert(index, inFlow);
    }

    public void Start()
    {
        CurrentFlowIndex = 0;
        StartFlow(CurrentFlowIndex);
    }

    public void Start(int flowIndex)
    {
        CurrentFlowIndex = flowIndex;
        StartFlow(CurrentFlowIndex);
    }

    public int FlowCount { get { return LevelFlows.Count; } }

    protected FlowResult StartFlow(int flowIndex)
    {
        if (LevelFlows == null)
            return FlowResult.LevelFlowContainerNull;

        if (LevelFlows.Count == 0)
            return FlowResult.LevelFlowContainerEmpty;

        if (flowIndex >= LevelFlows.Count)
            return FlowResult.LevelFlowContainerExceeded;

        // Every shown caller passes CurrentFlowIndex, so the guard and this lookup use the same
        // index.
        if (LevelFlows[CurrentFlowIndex].IsWave()) {
            WaveNum++;
        }

        CurrentFlow = FlowFactory.ConstructLevelFlow(LevelFlows[CurrentFlowIndex], OnFlowCompleted);

        CurrentFlow.Start();

        return FlowResult.LevelFlowStartSuccess;
    }

    public void Update(float deltaTime)
    {
        CurrentFlow.Update(deltaTime);
    }

    public void OnFlowCompleted()
    {
        if (FlowCompletedDelegate != null)
        {
            FlowCompletedDelegate(LevelFlows[CurrentFlowIndex]);
        }

        CurrentFlowIndex++;

        // Null entries are skipped. For [A, null, B], A's completion moves to index 1, then 2, and
        // starts B.
        while (CurrentFlowIndex < LevelFlows.Count && LevelFlows[CurrentFlowIndex] == null) {
            CurrentFlowIndex++;
        }

        if (CurrentFlowIndex >= LevelFlows.Count)
        {
            LastFlowComplete();
        }
        else
        {
            StartFlow(CurrentFlowIndex);
        }
    }

    void LastFlowComplete()
    {
        if (CompletedDelegate != null)
        {
            CompletedDelegate();
            // Cleared after use, so any later completion logs an error instead of firing twice.
            CompletedDelegate = null;
        }
        else
        {
            NTExtensions.LogErrorTime("LastFlowComplete called while CompletedDelegate is NULL.");
        }
    }

    public void CancelCurrentFlow()
    {
        CurrentFlow.Cancel();
    }

    public void ExitCleanly()
    {
        WaveNum = 0;

        CurrentFlow.Cancel();
        // Later Update calls reach the stub, not the cancelled flow.
        CurrentFlow = new LevelFlowStub();
    }
}
