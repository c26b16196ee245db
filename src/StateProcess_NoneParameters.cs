using UnityEngine;
using DortaRa;

/// <summary>
///     State process that does nothing.
/// </summary>
public class StateProcess_NoneParameters : ScriptableObject, StateProcessConstructionInterface
{
	#region StateProcessConstructionInterface implementation
	
	/// <summary>
	/// Always builds a fresh process that never calls its finish callback.
	/// </summary>
	public StateProcess Construct(StateContext context)
	{
		return new StateProcess_None();
	}
	
	#endregion
}
