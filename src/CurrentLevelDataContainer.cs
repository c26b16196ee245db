/*
 * Holds the game's idea of where the player currently is: the loaded GameParams asset, the current
 * district, tower, floor and section, and a per-tower record of the last floor visited. The
 * constructor loads GameParams from Resources and sizes the last-visited table from its districts.
 * It then resets the current selection to none, using -1 or null. Both SetLatestLevelData
 * overloads move the current position and raise LevelManager.LevelChanged. The floor overload also
 * unlocks progression and writes history, while the tower-only overload restarts at floor 0 with
 * fresh LevelData.
 */
using System;
using LitJson;
using UnityEngine;

public class CurrentLevelDataContainer
{
	// Parameters
	public	GameParameters			gameParams;
	public	DistrictParameters		currentDistrictParams;
	public	TowerParameters			currentTowerParams;
	public	LevelData				levelData;

	/// <summary>
	/// -1 means no floor is selected; the tower-only SetLatestLevelData sets it to 0.
	/// </summary>
	public	int						currentFloorIdx = -1;
	public	int						currentSectionIdx = -1;
	public LevelParameters			currentLevelParameters = null;

	public LevelType				currentLevelType = LevelType.Normal;

	/// <summary>
	/// Indexed [district][tower] and sized from GameParams.Districts; -1 marks a tower with no
	/// visited floor. It is built only when the GameParams asset loads.
	/// </summary>
	int[][] lastVisitedFloorForTower;


	public CurrentLevelDataContainer()
	{
		levelData = new LevelData();
		
		gameParams = (GameParameters)UnityEngine.Resources.Load( "GameParams", typeof(GameParameters) );
		
		if( gameParams != null )
		{
			// With two districts holding 2 and 3 towers, this yields {{-1,-1},{-1,-1,-1}}.
			lastVisitedFloorForTower = new int[gameParams.Districts.Length][];
			for(int i = 0; i < lastVisitedFloorForTower.Length; ++i )
			{
				lastVisitedFloorForTower[i] = new int[gameParams.Districts[i].TowerWithinDistrict.Length];
				for(int j = 0; j < lastVisitedFloorForTower[i].Length; ++j )
				{
					lastVisitedFloorForTower[i][j] = -1;
				}
			}
		}

		currentDistrictParams = null;
		currentTowerParams = null;
		currentFloorIdx = -1;
		currentSectionIdx = -1;
		currentLevelParameters = null;
		currentLevelType = LevelType.Normal;
	}

	public int GetLastVisitedFloorForTower( int districtIndex, int towerIndex )
	{
		// Any index outside the table returns 0, which differs from the -1 stored for an unvisited
		// tower. In the 2/3 table above, (1,3) gives 0 while (1,2) gives -1.
		if( districtIndex < 0 )
		{
			return 0;
		}
		if( towerIndex < 0 )
		{
			return 0;
		}

		if( lastVisitedFloorForTower.Length <= 0 )
		{
			return 0;
		}

		if( lastVisitedFloorForTower.Length <= districtIndex )
		{
			return 0;
		}

		if( lastVisitedFloorForTower[districtIndex].Length <= 0 )
		{
			return 0;
		}
		if( lastVisitedFloorForTower[districtIndex].Length <= towerIndex )
		{
			return 0;
		}
		return lastVisitedFloorForTower[districtIndex][towerIndex];
	}
	
	/// <summary>
	/// Out-of-range indices are ignored silently; a valid write also triggers a save of the last
	/// level played (but for a record being restored: save false).
	/// </summary>
	public void SetLastVisitedFloorForTower( int districtIndex, int towerIndex, int floorIndex, bool save = true )
	{
		if( districtIndex < 0 )
		{
			return;
		}
		if( towerIndex < 0 )
		{
			return;
		}

		if( lastVisitedFloorForTower.Length <= 0 )
		{
			return;
		}
		if( lastVisitedFloorForTower.Length <= districtIndex )
		{
			return;
		}
		
		if( lastVisitedFloorForTower[districtIndex].Length <= 0 )
		{
			return;
		}
		
		if( lastVisitedFloorForTower[districtIndex].Length <= towerIndex )
		{
			return;
		}
		
		// floorIndex is stored as given, with no check against the tower's floor count.
		lastVisitedFloorForTower[districtIndex][towerIndex] = floorIndex;
		
		if( save )
		{
			SingletonBehaviour<SaveData>.Instance.SaveLastLevelPlayed();
		}
	}

	
	public void SetLatestLevelData( DistrictParameters CurrentDistrict, TowerParameters CurrentTower, int CurrentFloorIndex, HistoricalLevelDataContainer historicalData )
	{
		if( CurrentDistrict == null )
		{
			NTExtensions.LogErrorTime("Failed to setup current level data, CurrentDistrict == null");
			return;
		}
		
		if( CurrentTower == null )
		{
			NTExtensions.LogErrorTime("Failed to setup current level data, CurrentTower == null");
			return;
		}
		
		// Floor 0 is accepted; only negative floors are rejected.
		if( CurrentFloorIndex < 0 )
		{
			NTExtensions.LogErrorTime("Failed to setup current level data, CurrentFloorIndex < 0");
			return;
		}
		

		// Only district, tower and floor change here; levelData, the section index and the level
		// parameters keep their previous values.
		currentDistrictParams = CurrentDistrict;
		currentTowerParams = CurrentTower;
		currentFloorIdx = CurrentFloorIndex;

		// The level is unlocked and recorded in history before listeners hear of the change.
		SingletonBehaviour<LevelProgressionData>.Instance.Unlock( 0, currentDistrictParams.Index, currentTowerParams.TowerIndex, currentFloorIdx);

		historicalData.SetLatestLevel(CurrentDistrict.Index, CurrentTower.TowerIndex, currentFloorIdx);

		// The null check skips the event when nothing is subscribed.
		if(SingletonBehaviour<LevelManager>.Instance.LevelChanged != null)
		{
			SingletonBehaviour<LevelManager>.Instance.LevelChanged(CurrentDistrict.Index, CurrentTower.TowerIndex, currentFloorIdx);
		}
	}

	/// <summary>
	/// Selects a tower without a floor: it starts a fresh LevelData, clears the section and level
	/// parameters and puts the floor at 0. It does not unlock progression or write to
	/// historicalData.
	/// </summary>
	public void SetLatestLevelData( DistrictParameters CurrentDistrict, TowerParameters CurrentTower, HistoricalLevelDataContainer historicalData )
	{
		if( CurrentDistrict == null )
		{
			NTExtensions.LogErrorTime("Failed to setup current level data, CurrentDistrict == null");
			return;
		}
		
		if( CurrentTower == null )
		{
			NTExtensions.LogErrorTime("Failed to setup current level data, CurrentTower == null");
			return;
		}
		
		levelData = new LevelData();
		currentDistrictParams = CurrentDistrict;
		currentTowerParams = CurrentTower;
		currentSectionIdx = -1;
		currentLevelParameters = null;

		currentFloorIdx = 0;

		if(SingletonBehaviour<LevelManager>.Instance.LevelChanged != null)
		{
			SingletonBehaviour<LevelManager>.Instance.LevelChanged(CurrentDistrict.Index, CurrentTower.TowerIndex, currentFloorIdx);
		}
	}

	public DistrictParameters GetEndlessDistrict()
	{
		return gameParams.EndlessDistrict;
	}
}
