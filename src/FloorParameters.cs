/*
 * Section counts for each floor size, read by TowerParameters.GetFloorSectionsCount.
 */
using UnityEngine;

public class FloorParameters : ScriptableObject
{
	#region Attributes
	public int SmallFloorSectionCount = 2;
	public int MediumFloorSectionCount = 3;
	public int LargeFloorSectionCount = 5;
	#endregion
}
