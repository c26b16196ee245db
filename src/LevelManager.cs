using System;
using UnityEngine;

/// <summary>
/// Runs the game's levels: which district/tower/floor is played (and endless mode), loading its
/// scene, running its flows in order, the level clock, pause, revives, the level's analytics, and
/// the end-of-level events that the rest of the game listens to.
/// </summary>
public class LevelManager : SingletonBehaviour<LevelManager>
{
	public GameParameters gameParams;

	public Action LevelCleared;
	public Action LevelFail;
	public Action LevelQuit;
	public Action LevelExit;
	public Action WaveCompleted;
	public Action LevelRestarting;
	public event Action OnSectionEnded;
	/// <summary>District, tower and floor of the level just set.</summary>
	public Action<int, int, int> LevelChanged;

	public string MainMenuScene = "MainMenu";
	public string MapScene = "MapScreen";
	public float ReviveTimeBonus = 30f;

	public LevelAnalytics Analytics = new LevelAnalytics();
	public Mode CurrentGameMode = Mode.Arcade;
	public LevelFlowFactory FlowFactory = new LevelFlowFactory();
	public int NumRevivesApplied { get; private set; }
	public bool IsLevelRunning { get; private set; }
	/// <summary>The endless chains begun this level: easy 1, medium 2, hard 3, each repeat of the hard one more.</summary>
	public int EndlessChainsStarted { get; private set; }

	private LevelTimeComponent levelTime;
	private CurrentLevelDataContainer current;
	private HistoricalLevelDataContainer history = new HistoricalLevelDataContainer();
	private LevelParameters levelParameters;
	private FlowRunner runner;
	private Action mainMenuLoaded;
	private Action mapLoaded;
	private int wavesStarted;

	public LevelTimeComponent LevelTime
	{
		get
		{
			if (levelTime == null)
			{
				levelTime = gameObject.GetComponent<LevelTimeComponent>() ?? gameObject.AddComponent<LevelTimeComponent>();
			}
			return levelTime;
		}
	}

	public bool PauseTimeinLevel { get { return LevelTime.PauseTimeinLevel; } }

	CurrentLevelDataContainer Current
	{
		get
		{
			if (current == null)
			{
				current = new CurrentLevelDataContainer();
				if (gameParams == null)
				{
					gameParams = current.gameParams;
				}
				current.gameParams = gameParams;
			}
			return current;
		}
	}

	public LevelType CurrentLevelType { get { return Current.currentLevelType; } }
	public CurrentLevelData justPlayedLevel { get { return history.justPlayedLevel; } }
	public CurrentLevelData LatestLevel { get { return history.LatestLevel; } }
	public CurrentLevelData LatestCompletedLevel { get { return history.LatestCompletedLevel; } }
	public CurrentLevelData LastTowerVisitedLevel { get { return history.LastTowerVisitedLevel; } }
	public bool WasPlayerHitThisLevel { get { return Analytics.DamageTaken > 0; } }

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(OnGameplayEvent);
		FlowFactory.FlowConstructed += OnFlowConstructed;
		HUDNumbersBinderParameters hud = Current.gameParams != null ? Current.gameParams.HUDNumbers : null;
		if (hud != null)
		{
			HUDNumbersBinder binder = new HUDNumbersBinder(hud);
			binder.Bind(FlowFactory);
			binder.Bind(StaminaBridge.Instance);
			binder.Bind(SingletonBehaviour<TutorialManager>.Instance);
		}
	}

	/// <summary>Zero-based indices; null when out of range or without GameParams.</summary>
	public TowerParameters FindTowerParameters(int districtIndex, int towerIndex)
	{
		DistrictParameters district = FindDistrict(districtIndex);
		if (district == null || district.TowerWithinDistrict == null)
		{
			return null;
		}
		TowerParameters[] towers = district.TowerWithinDistrict;
		return towerIndex >= 0 && towerIndex < towers.Length ? towers[towerIndex] : null;
	}

	DistrictParameters FindDistrict(int districtIndex)
	{
		GameParameters game = Current.gameParams;
		if (game == null || game.Districts == null || districtIndex < 0 || districtIndex >= game.Districts.Length)
		{
			return null;
		}
		return game.Districts[districtIndex];
	}

	public int GetLastVisitedFloorForTower(int districtIndex, int towerIndex)
	{
		return Current.GetLastVisitedFloorForTower(districtIndex, towerIndex);
	}

	public bool GetDistrictDisplayName(out string name, int districtIndex)
	{
		DistrictParameters district = FindDistrict(districtIndex);
		name = district != null ? Localization.instance.Get("District" + (districtIndex + 1) + "Name") : string.Empty;
		return district != null;
	}

	public bool GetTowerDisplayName(out string name, int districtIndex, int towerIndex)
	{
		TowerParameters tower = FindTowerParameters(districtIndex, towerIndex);
		name = tower != null ? tower.TowerDisplayName : string.Empty;
		return tower != null;
	}

	public string GetCurrentTowerDisplayName()
	{
		return Current.currentTowerParams != null ? Current.currentTowerParams.TowerDisplayName : string.Empty;
	}

	public string GetCurrentFloorDisplayName()
	{
		return Localization.instance.Get("Floor") + " " + (Current.currentFloorIdx + 1);
	}

	public void AssignLevelPolicy(LevelType levelType)
	{
		Current.currentLevelType = levelType;
	}

	/// <summary>
	/// Sets the level to be played next without loading it (endless: the endless district).
	/// </summary>
	public bool SetLatestLevelData(int districtIndex, int towerIndex, int floorIndex, bool endless)
	{
		DistrictParameters district = endless ? Current.GetEndlessDistrict() : FindDistrict(districtIndex);
		TowerParameters tower = null;
		if (district != null && district.TowerWithinDistrict != null && towerIndex >= 0 && towerIndex < district.TowerWithinDistrict.Length)
		{
			tower = district.TowerWithinDistrict[towerIndex];
		}
		if (tower == null)
		{
			NTExtensions.LogErrorTime("No level at " + districtIndex + "/" + towerIndex + "/" + floorIndex + (endless ? " (endless)" : ""));
			return false;
		}
		Current.currentLevelType = endless ? LevelType.Endless : LevelType.Normal;
		Current.SetLatestLevelData(district, tower, floorIndex, history);
		history.SetJustPlayedLevel(districtIndex, towerIndex, floorIndex);
		history.LastTowerVisitedLevel.DistrictIndex = districtIndex;
		history.LastTowerVisitedLevel.TowerIndex = towerIndex;
		history.LastTowerVisitedLevel.FloorIndex = floorIndex;
		history.LastTowerVisitedLevel.IsEndless = endless;
		if (endless)
		{
			history.SetLatestLevelIsEndless();
			history.SetJustPlayedLevelIsEndless();
		}
		else
		{
			Current.SetLastVisitedFloorForTower(districtIndex, towerIndex, floorIndex);
		}
		return true;
	}

	/// <summary>
	/// Scene of a floor: the tower's generated scene for it, else TowerName + "Floor" + number.
	/// </summary>
	public string GetSceneName(TowerParameters tower, int floorIndex)
	{
		int first = 0;
		if (tower.FloorData != null)
		{
			foreach (FloorData run in tower.FloorData)
			{
				int inRun = floorIndex - first;
				if (inRun >= 0 && inRun < run.NumberOfFloors && run.GeneratedFloorScenes != null && inRun < run.GeneratedFloorScenes.Count)
				{
					return run.GeneratedFloorScenes[inRun];
				}
				first += run.NumberOfFloors;
			}
		}
		return tower.TowerName + "Floor" + (floorIndex + 1);
	}

	public bool LoadLevel(int districtIndex, int towerIndex, int floorIndex, bool endless)
	{
		if (!SetLatestLevelData(districtIndex, towerIndex, floorIndex, endless))
		{
			return false;
		}
		LeaveLevel();
		SingletonBehaviour<EnemyIntroManager>.Instance.SetEnemyIntro(districtIndex, towerIndex, floorIndex, endless);
		Application.LoadLevel(GetSceneName(Current.currentTowerParams, floorIndex));
		return true;
	}

	public bool IsLoadLevelByIndexPossible(string towerName, int floorIndex)
	{
		int d, t;
		TowerParameters tower = FindTowerByName(towerName, out d, out t);
		return tower != null && floorIndex >= 0 && floorIndex < tower.TotalFloorCount;
	}

	public bool LoadLevelByIndex(string towerName, int floorIndex)
	{
		int d, t;
		if (!IsLoadLevelByIndexPossible(towerName, floorIndex) || FindTowerByName(towerName, out d, out t) == null)
		{
			return false;
		}
		return LoadLevel(d, t, floorIndex, CurrentLevelType == LevelType.Endless);
	}

	/// <summary>The tower among the districts, or among the endless district's towers when the level type is endless.</summary>
	TowerParameters FindTowerByName(string towerName, out int districtIndex, out int towerIndex)
	{
		GameParameters game = Current.gameParams;
		DistrictParameters[] districts = game == null ? new DistrictParameters[0] : CurrentLevelType == LevelType.Endless ? new[] { game.EndlessDistrict } : game.Districts;
		for (districtIndex = 0; districtIndex < districts.Length; districtIndex++)
		{
			TowerParameters[] towers = districts[districtIndex] != null ? districts[districtIndex].TowerWithinDistrict : null;
			for (towerIndex = 0; towers != null && towerIndex < towers.Length; towerIndex++)
			{
				if (towers[towerIndex] != null && towers[towerIndex].TowerName == towerName)
				{
					return towers[towerIndex];
				}
			}
		}
		districtIndex = towerIndex = -1;
		return null;
	}

	public void LoadLatestLevel()
	{
		CurrentLevelData level = history.LatestLevel;
		LoadLevel(level.DistrictIndex, level.TowerIndex, level.FloorIndex, level.IsEndless);
	}

	public void LoadLevelJustPlayed()
	{
		CurrentLevelData level = history.justPlayedLevel;
		Raise(LevelRestarting);
		LoadLevel(level.DistrictIndex, level.TowerIndex, level.FloorIndex, level.IsEndless);
	}

	public void PromptEndlessMode()
	{
		LoadLevel(0, 0, 0, true);
	}

	/// <summary>The perk screen before endless mode is on the map.</summary>
	public void PromptEndlessModePerks()
	{
		if (Application.loadedLevelName != MapScene)
		{
			LoadMapScreen();
		}
	}

	public void RegenerateGear()
	{
		Raise(LevelRestarting);
	}

	/// <summary>Loads the main menu and then calls onLoaded (e.g. to show a recommended item).</summary>
	public void LoadMainMenu(Action onLoaded = null)
	{
		mainMenuLoaded = onLoaded;
		LeaveLevel();
		Application.LoadLevel(MainMenuScene);
	}

	public void LoadMainMenuForRecommendedGear(Action onLoaded)
	{
		LoadMainMenu(onLoaded);
	}

	public void ReturnToCharacterScreen()
	{
		LoadMainMenu();
	}

	public void LoadMapScreen(Action onLoaded = null)
	{
		mapLoaded = onLoaded;
		LeaveLevel();
		Application.LoadLevel(MapScene);
	}

	void OnLevelWasLoaded(int level)
	{
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(OnGameplayEvent);
		if (mainMenuLoaded != null && Application.loadedLevelName == MainMenuScene)
		{
			Action onLoaded = mainMenuLoaded;
			mainMenuLoaded = null;
			onLoaded();
		}
		if (mapLoaded != null && Application.loadedLevelName == MapScene)
		{
			Action onLoaded = mapLoaded;
			mapLoaded = null;
			onLoaded();
		}
		LevelParameters parameters = (LevelParameters)FindObjectOfType(typeof(LevelParameters));
		if (parameters != null)
		{
			StartLevel(parameters);
		}
	}

	/// <summary>
	/// Starts a loaded level: spends its stamina, loads the player's perks for its level type, resets the counters and the
	/// clock, starts the tutorial checks and runs its flows; clearing the last flow clears the level.
	/// </summary>
	public void StartLevel(LevelParameters parameters)
	{
		if (StaminaBridge.Instance.ShouldTakeStaminaFromMap())
		{
			StaminaBridge.Instance.TakeStaminaForLevel(CurrentLevelType == LevelType.Endless);
		}
		CustomisationPlayer.GetPersistentInstance().DoPerksLoadout(CurrentLevelType);
		levelParameters = parameters;
		Analytics = new LevelAnalytics();
		NumRevivesApplied = 0;
		wavesStarted = 0;
		EndlessChainsStarted = 0;
		SpawnParameters.Reset();
		SingletonBehaviour<ScoreManager>.Instance.ResetScore();
		LevelTime.StartTimer(parameters.TimeLimit);
		if (LevelTime.ActiveTimer != null)
		{
			LevelTime.ActiveTimer.RegisterTimeUpDel(OnTimeUp);
		}
		IsLevelRunning = true;
		SingletonBehaviour<AICoordinator>.Instance.StartTutorialMonitor();
		runner = new FlowRunner(parameters.Flows, FlowFactory);
		runner.SetFlowCompletedDelegate(OnFlowCompleted);
		runner.SetCompletedDelegate(LevelComplete);
		runner.Start();
	}

	void Update()
	{
		if (IsLevelRunning && !LevelTime.PauseTimeinLevel)
		{
			runner.Update(Time.deltaTime);
		}
	}

	void OnFlowConstructed(LevelFlow flow)
	{
		if (flow is LevelFlowLinearWave)
		{
			wavesStarted++;
		}
		if (flow is LevelFlowEndlessChain)
		{
			EndlessChainsStarted++;
		}
	}

	void OnFlowCompleted(FlowParameters flow)
	{
		if (flow.IsWave())
		{
			Raise(WaveCompleted);
		}
	}

	void OnTimeUp()
	{
		LevelFailed(true);
	}

	public void EndSection()
	{
		Current.levelData.SectionsCompleted++;
		if (OnSectionEnded != null)
		{
			OnSectionEnded();
		}
	}

	public int CalculateTotalEnemiesInLevel()
	{
		int total = 0;
		if (levelParameters != null)
		{
			foreach (FlowParameters flow in levelParameters.Flows)
			{
				total += flow != null ? flow.GetEnemyTotal() : 0;
			}
		}
		return total;
	}

	public int CalculateNumberOfWavesInLevel()
	{
		int waves = 0;
		if (levelParameters != null)
		{
			foreach (FlowParameters flow in levelParameters.Flows)
			{
				waves += flow != null && flow.IsWave() ? 1 : 0;
			}
		}
		return waves;
	}

	/// <summary>
	/// The level is cleared: records progress, unlocks the next floor and the towers its stars
	/// open, raises LevelCleared, then shows the floor's report card on the outro panel and hands
	/// it to the menus.
	/// </summary>
	public void LevelComplete()
	{
		if (!IsLevelRunning)
		{
			return;
		}
		StopLevel();
		CurrentLevelData level = history.LatestLevel;
		FrontendReportCard card = null;
		if (!level.IsEndless)
		{
			card = MakeReportCard(true, false);
			history.SetLatestCompletedLevel(level.DistrictIndex, level.TowerIndex, level.FloorIndex);
			history.SetLastCompletedLevel(level.DistrictIndex, level.TowerIndex, level.FloorIndex);
			LevelProgressionData progression = SingletonBehaviour<LevelProgressionData>.Instance;
			LevelProgressionData.FloorCompletionData data = progression.GetFloorCompletionData(0, level.DistrictIndex, level.TowerIndex, level.FloorIndex);
			data.Completed = true;
			data.HighScore = Math.Max(data.HighScore, (long)SingletonBehaviour<ScoreManager>.Instance.CurrentScore);
			data.StarCount = Math.Max(data.StarCount, card.starCount);
			data.BestTime = data.BestTime > 0 ? Math.Min(data.BestTime, LevelTime.ElapsedTime) : LevelTime.ElapsedTime;
			progression.SetFloorCompletionData(0, level.DistrictIndex, level.TowerIndex, level.FloorIndex, data);
			progression.Unlock(0, level.DistrictIndex, level.TowerIndex, level.FloorIndex + 1);
			UnlockTowersByStars(progression, card);
			SingletonBehaviour<SaveData>.Instance.SaveLevelProgression();
		}
		Raise(LevelCleared);
		if (card != null)
		{
			SingletonBehaviour<ObjectiveManager>.Instance.FireOutroDisplay(card);
			RequestMenuScreen(card);
		}
	}

	/// <summary>
	/// Unlocks the first floor of every tower whose star requirement the player's stars now meet; a tower that
	/// had no floor unlocked yet is the card's new tower (and a new district when it lies in another district).
	/// </summary>
	void UnlockTowersByStars(LevelProgressionData progression, FrontendReportCard card)
	{
		CustomisationMapData map = CustomisationMapData.GetPersistentInstance();
		GameParameters game = Current.gameParams;
		for (int d = 0; map != null && game != null && d < game.Districts.Length; d++)
		{
			for (int t = 0; t < game.Districts[d].TowerWithinDistrict.Length; t++)
			{
				if (progression.GetTotalStarCount() >= map.GetStarRequirementForTower(d + 1, t + 1))
				{
					if (progression.GetUnlockedFloorCount(0, d, t) == 0)
					{
						card.isNewTowerUnlocked = true;
						card.isNewDistrictUnlocked = d != card.district - 1;
						card.whichDistrictUnlocked = d;
						card.whichTowerUnlocked = t;
					}
					progression.Unlock(0, d, t, 0);
				}
			}
		}
	}

	public void LevelFailed(bool timedOut)
	{
		if (!IsLevelRunning)
		{
			return;
		}
		// The flows stay where they are, so a revive carries on with them.
		IsLevelRunning = false;
		LevelTime.PauseTimeinLevel = true;
		if (!history.LatestLevel.IsEndless)
		{
			RequestMenuScreen(MakeReportCard(false, timedOut));
		}
		else
		{
			RequestEndlessScreen(FrontendEndlessReportCard.EndlessStatus.Died);
		}
		Raise(LevelFail);
	}

	/// <summary>
	/// The latest floor's result for the outro panel and the menus (one-based floor; a star for
	/// each score cutoff the score is above), against the floor's record so far.
	/// </summary>
	FrontendReportCard MakeReportCard(bool success, bool timedOut)
	{
		CurrentLevelData level = history.LatestLevel;
		LevelProgressionData.FloorCompletionData best = SingletonBehaviour<LevelProgressionData>.Instance.GetFloorCompletionData(0, level.DistrictIndex, level.TowerIndex, level.FloorIndex);
		FrontendReportCard card = new FrontendReportCard
		{
			result = success ? FrontendReportCard.Result.Success : FrontendReportCard.Result.Failure,
			district = level.DistrictIndex + 1, tower = level.TowerIndex + 1, floor = level.FloorIndex + 1,
			score = Mathf.FloorToInt(SingletonBehaviour<ScoreManager>.Instance.CurrentScore),
			historicBestScore = (int)best.HighScore,
			levelTime = TimeSpan.FromSeconds(LevelTime.ElapsedFloatTime),
			historicBestLevelTime = best.BestTime > 0 ? TimeSpan.FromSeconds(best.BestTime) : TimeSpan.MinValue,
			isOutOfTime = timedOut,
			isReplayPlay = best.Completed
		};
		CustomisationMapData map = CustomisationMapData.GetPersistentInstance();
		CustomisationMapData.MapFloor floor = map != null ? map.GetFloorData(card.district, card.tower, card.floor) : null;
		if (floor != null)
		{
			CustomisationMgr.FloorRatingData r = floor.floorData;
			card.starCount = card.scoreStarCount = (card.score > r.lowScoreCutoff ? 1 : 0) + (card.score > r.mediumScoreCutoff ? 1 : 0) + (card.score > r.greatScoreCutoff ? 1 : 0);
		}
		TowerParameters tower = FindTowerParameters(level.DistrictIndex, level.TowerIndex);
		if (success)
		{
			card.isNewHighScore = card.score > best.HighScore;
			card.isNewFastestTime = best.BestTime > 0 && LevelTime.ElapsedTime < best.BestTime;
			card.isFirstThreeStar = card.starCount == 3 && best.StarCount < 3;
			card.isTowerComplete = tower != null && level.FloorIndex == tower.TotalFloorCount - 1;
			card.isDistrictComplete = card.isTowerComplete && level.TowerIndex == FindDistrict(level.DistrictIndex).TowerWithinDistrict.Length - 1;
		}
		return card;
	}

	/// <summary>The menu shows the card when it next loads: the reward screen, or the failure (time out) screen.</summary>
	static void RequestMenuScreen(FrontendReportCard card)
	{
		FrontendMenuBridge bridge = FrontendMenuBridge.GetPersistentMenuBridge();
		if (bridge == null)
		{
			return;
		}
		if (card.result == FrontendReportCard.Result.Success)
		{
			bridge.RequestRewardScreen(card);
		}
		else if (card.isOutOfTime)
		{
			bridge.RequestFailureTimeoutScreen(card);
		}
		else
		{
			bridge.RequestFailureScreen(card);
		}
	}

	/// <summary>
	/// The endless run's result for the endless results screen, handed to the menus: the wave it
	/// reached (counting the waves its start perk skipped), the cash and bonus bags picked up and the kills.
	/// </summary>
	void RequestEndlessScreen(FrontendEndlessReportCard.EndlessStatus status)
	{
		ScoreManager score = SingletonBehaviour<ScoreManager>.Instance;
		FrontendEndlessReportCard card = new FrontendEndlessReportCard
		{
			Status = status,
			WaveReached = CustomisationPlayer.GetPersistentInstance().GetEndlessStartModifier() + wavesStarted,
			CashCollected = score.GetTotalBonusType(PickupBonus.BonusType.Money),
			CashBagsCount = score.GetTotalBonusTypeCount(PickupBonus.BonusType.Money),
			EnemiesKilled = Analytics.EnemiesKilled
		};
		card.BonusBags.AddRange(score.GetAssignedBonusItems());
		FrontendMenuBridge bridge = FrontendMenuBridge.GetPersistentMenuBridge();
		if (bridge != null)
		{
			bridge.RequestEndlessCompleteScreen(card);
		}
	}

	/// <summary>The player quits the level from the pause menu (an endless run still going ends as quit).</summary>
	public void LevelExited()
	{
		if (IsLevelRunning && history.LatestLevel.IsEndless)
		{
			RequestEndlessScreen(FrontendEndlessReportCard.EndlessStatus.Quit);
		}
		StopLevel();
		Raise(LevelQuit);
		LeaveLevel();
	}

	/// <summary>
	/// Brings the player back after a fail (or buys time): the level runs on, with ReviveTimeBonus
	/// more seconds when it has a time limit.
	/// </summary>
	public void ApplyRevive(bool revivePlayer = true)
	{
		NumRevivesApplied++;
		if (LevelTime.ActiveTimer != null)
		{
			LevelTime.ActiveTimer.AddTime(ReviveTimeBonus);
		}
		if (revivePlayer && PlayerController.LocalPlayer != null)
		{
			PlayerController.LocalPlayer.Revive();
		}
		if (runner != null && !IsLevelRunning)
		{
			IsLevelRunning = true;
			LevelTime.PauseTimeinLevel = false;
		}
	}

	public void SetPaused(bool paused)
	{
		LevelTime.PauseTimeinLevel = paused;
		Time.timeScale = paused ? 0f : 1f;
	}

	void StopLevel()
	{
		IsLevelRunning = false;
		LevelTime.PauseTimeinLevel = true;
		if (runner != null)
		{
			runner.ExitCleanly();
		}
	}

	void LeaveLevel()
	{
		if (runner != null)
		{
			StopLevel();
			runner = null;
			levelParameters = null;
			Raise(LevelExit);
		}
	}

	void OnGameplayEvent(GameplayEvent e)
	{
		if (e.type == GameplayEvent.Type.Kill && IsLevelRunning)
		{
			Analytics.EnemiesKilled++;
		}
	}

	public void OnPlayerPerformCombo(int comboId)
	{
		Analytics.PlayerCombosComplete++;
		if (comboId >= 0 && comboId < Analytics.PlayerCombos.Length)
		{
			Analytics.PlayerCombos[comboId]++;
		}
	}

	public void OnPlayerEvaded() { Analytics.PlayerEvades++; }
	public void OnEnemyMissed() { Analytics.PlayerEnemiesMissed++; }
	public void OnPlayerJumped() { Analytics.PlayerJumps++; }
	public void OnPlayerCrouched() { Analytics.PlayerCrouches++; }

	/// <summary>"district,tower,floor,endless" of the latest level, then the last floor of every tower.</summary>
	public string LastLevelPlayedToString()
	{
		CurrentLevelData l = history.LatestLevel;
		string text = l.DistrictIndex + "," + l.TowerIndex + "," + l.FloorIndex + "," + (l.IsEndless ? 1 : 0);
		GameParameters game = Current.gameParams;
		for (int d = 0; game != null && d < game.Districts.Length; d++)
		{
			for (int t = 0; t < game.Districts[d].TowerWithinDistrict.Length; t++)
			{
				text += "," + Current.GetLastVisitedFloorForTower(d, t);
			}
		}
		return text;
	}

	public void LastLevelPlayedFromString(string text)
	{
		string[] v = text.Split(',');
		if (v.Length < 4)
		{
			// No record (a new player, or an account with none): nothing played, no tower visited.
			history = new HistoricalLevelDataContainer();
			current = null;
			return;
		}
		history.SetLatestLevel(int.Parse(v[0]), int.Parse(v[1]), int.Parse(v[2]));
		if (v[3] == "1")
		{
			history.SetLatestLevelIsEndless();
		}
		GameParameters game = Current.gameParams;
		int i = 4;
		for (int d = 0; game != null && d < game.Districts.Length; d++)
		{
			for (int t = 0; t < game.Districts[d].TowerWithinDistrict.Length && i < v.Length; t++, i++)
			{
				Current.SetLastVisitedFloorForTower(d, t, int.Parse(v[i]), false);
			}
		}
	}

	static void Raise(Action action)
	{
		if (action != null)
		{
			action();
		}
	}
}
