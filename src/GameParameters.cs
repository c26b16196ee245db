/*
 * Top-level game data: an array of districts, a separate EndlessDistrict and HUD number settings.
 * Two properties flatten the towers of Districts into a count and an array.
 */
using UnityEngine;

public class GameParameters : ScriptableObject
{
	#region Attributes
	public DistrictParameters[] Districts;
	public HUDNumbersBinderParameters HUDNumbers;
	public DistrictParameters EndlessDistrict;
	#endregion

	#region Properties
	/// <summary>
	/// How many tower do we have in this game?
	/// </summary>
	public int TowerCount
	{
		get
		{
			// Sums TowerWithinDistrict lengths over Districts only, so towers of EndlessDistrict
			// are not counted.
			var towerCount = 0;
			foreach( var districtData in Districts )
			{
				towerCount += districtData.TowerWithinDistrict.Length;
			}
			return towerCount;
		}
	}
	public TowerParameters[] AllTowers
	{
		get
		{
			// Sized from TowerCount, then filled district by district in array order. For example,
			// districts with 2 and 3 towers give a 5-element array, with index 2 holding the first
			// tower of the second district. Each read builds a new array.
			var towers = new TowerParameters[TowerCount];
			var towerIndex = 0;
			for ( var districtIndex = 0 ; districtIndex < Districts.Length ; ++districtIndex )
			{
				for ( var towerWithinDistrict = 0 ; towerWithinDistrict < Districts[districtIndex].TowerWithinDistrict.Length ; ++towerWithinDistrict )
				{
					towers[towerIndex++] = Districts[districtIndex].TowerWithinDistrict[towerWithinDistrict];
				}
			}
			return towers;
		}
	}
	#endregion
}
