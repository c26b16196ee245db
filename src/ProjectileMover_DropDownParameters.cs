/*
 * Holds the fall speed that the factory passes to ProjectileMover_DropDown.
 */
using UnityEngine;


public class ProjectileMover_DropDownParameters : ScriptableObject, ProjectileMoverParameters
{
	public float Speed = 1.0f;
}
