/*
 * Editable settings that the factory passes to the ProjectileMover_ArcToTarget constructor.
 */
using UnityEngine;


public class ProjectileMover_ArcToTargetParameters : ScriptableObject, ProjectileMoverParameters
{
	public float Speed = 1;
	public float InitialUpwardsSpeed = 1;
	public float TargetHeight = 2;
}
