using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits in a level's scene: the flows the level runs in order and its time limit in seconds (0:
/// none). LevelManager starts it when the scene has loaded.
/// </summary>
public class LevelParameters : MonoBehaviour
{
	public List<FlowParameters> Flows = new List<FlowParameters>();
	public float TimeLimit;
}
