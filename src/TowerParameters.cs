/*
 * Describes a tower as consecutive runs of floors, each with a count, a size and section counts
 * per size. Floor-index lookups walk the runs and add up their counts until the running total
 * passes the requested index. They then read that run's size or its matching section count.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FloorData
{
	public int NumberOfFloors;
	public FloorSize FloorSize;
	public FloorParameters FloorParam;
	public List<string> GeneratedFloorScenes = new List<string>();	// All the scene names we have generated on this tower
}


public class TowerParameters : ScriptableObject
{
#region Attributes
	public string TowerName;
	public int TowerIndex;
	public int towerDistrict;
	public bool IsHidden = false;
	public FloorData[] FloorData;
	public int[] TimeToComplete;
#endregion
	
#region Properties
	public string TowerDisplayName
	{
		get
		{
			// The localization key is TowerName with "Name" appended.
			return Localization.instance.Get( TowerName + "Name" );
		}
	}
	
	public int TotalFloorCount
	{
		get
		{
			var floorCount = 0;
			foreach ( var floor in this.FloorData )
			{
				floorCount += floor.NumberOfFloors;
			}
			return floorCount;
		}
	}
#endregion

#region Methods
	public int GetFloorSectionsCount ( int floorIndex )
	{
		var countingFloorIndex = 0;
		foreach ( var floor in this.FloorData )
		{
			countingFloorIndex += floor.NumberOfFloors;
			// With runs of 3 and 2 floors, index 3 gives totals of 3 and then 5, so the second run
			// is chosen; indexes 0 to 2 pick the first run.
			if ( countingFloorIndex > floorIndex )
			{
				switch ( floor.FloorSize )
				{
					case FloorSize.Large:
						return floor.FloorParam.LargeFloorSectionCount;
					case FloorSize.Medium:
						return floor.FloorParam.MediumFloorSectionCount;
					case FloorSize.Small:
					// Small and any unlisted size share the small section count.
					default:
						return floor.FloorParam.SmallFloorSectionCount;
				}
			}
		}
		// Reached for an index at or beyond TotalFloorCount; the method logs an error and returns
		// 1 section.
		NTExtensions.LogErrorTime( "GetFloorSectionsCount(" + floorIndex + ") failed to find correct floor data" );
		return 1;
	}
	
	/// <summary>
	/// Get floor size of a specified floor index
	/// </summary>
	public FloorSize GetFloorSize( int floorIndex )
	{
		var countingFloorIndex = 0;
		foreach ( var floor in this.FloorData )
		{
			countingFloorIndex += floor.NumberOfFloors;
			if ( countingFloorIndex > floorIndex )
			{
				return floor.FloorSize;
			}
		}
		// Falls back to Small for indexes past the last floor.
		NTExtensions.LogErrorTime( "GetFloorSize(" + floorIndex + ") failed to find correct floor data" );
		return FloorSize.Small; 
	}
#endregion
}
