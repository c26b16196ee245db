using UnityEngine;

/// <summary>
/// The cinematics played between two sections: the outro (back or forward) and the next intro.
/// </summary>
public class WaveTransitionCinematicSet : ScriptableObject
{
	public GameObject OutroCinematicPreviousFlowBack;
	public GameObject OutroCinematicPreviousFlowForward;
	public GameObject IntroCinematicNextFlow;
}
