/*
 * Holds the speed and the fixed flight height that the factory passes to
 * ProjectileMover_StraightLine.
 */
using UnityEngine;


public class ProjectileMover_StraightLineParameters : ScriptableObject, ProjectileMoverParameters
{
	public float Speed = 1.0f;
	public float VisualHeight = 1.0f;
}
