using System;
using System.Reflection;

/// <summary>
/// Builds the runtime flow for a FlowParameters asset. Chains and endless flows need the factory to
/// build their children, so their CreateFlow(Action, LevelFlowFactory) overload is used when a
/// parameters type has one.
/// </summary>
public class LevelFlowFactory
{
	public event Action<LevelFlow> FlowConstructed;

	public LevelFlow ConstructLevelFlow(FlowParameters parameters, Action completed)
	{
		MethodInfo withFactory = parameters.GetType().GetMethod("CreateFlow", new Type[] { typeof(Action), typeof(LevelFlowFactory) });
		LevelFlow flow;
		try
		{
			flow = withFactory != null
				? (LevelFlow)withFactory.Invoke(parameters, new object[] { completed, this })
				: parameters.CreateFlow(completed);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
		if (FlowConstructed != null)
		{
			FlowConstructed(flow);
		}
		return flow;
	}
}
