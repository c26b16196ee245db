using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Singleton that gives combat tokens to registered enemies on a timer, one side of the player at a
/// time. It also assigns run speeds, updates formation and runs tutorial checks.
/// </summary>
public class AICoordinator : SingletonBehaviour<AICoordinator>
{
	/// <summary>
	/// Any is turned into CombatLeft or CombatRight from the chosen enemy's facing before the token
	/// is given.
	/// </summary>
	public enum CombatToken
	{
		None,
		CombatLeft,
		CombatRight,
		// Give to whichever side has need
		Any
	};


	private AIFormation  formation;

	private Transform player;
	
	// If the coordinator kills the player the ai shouldn't work anymore
	private bool aiDisabled;

	/// <summary>
	/// Round-robin cursor into enemies. It may run past the end, and FindEnemyToAttack wraps it
	/// back to 0.
	/// </summary>
	private int EnemyIndexToAttack = 0;
	
	// The amount of time ai should spend prone after interrupting an attack
	public float EnemyProneDuration = 1.5f;

	// The range from the player enemies should aim for while in combat
	[HideInInspector]
	public float CombatRangeFromOpponent = 2.0f;
	
	// The range from which enemies should not care about the player and spread out
	public float minSafeZoneFromOpponent = 4.0f;
	
	// Used to offset enemies from each other in formation
	public float enemySpacingOffset = 1.0f;

	// The number of enemies the coordinator will allow to attack at once
	// if this number is 1 a token will be handed out to the first enemy that
	// requests one
	public int EnemyCountToEngageInCombatASide = 1;

	protected List<EnemyController> enemies = new List<EnemyController>();
	private float updateRate = 0.1f;

	private TutorialEventMonitor tutorialMonitor = new TutorialEventMonitor();
	private float tutorialUpdateRate = 0.05f;

	// List of speeds enemies can run, they should be spaced out for
	// greater variability
	private List<float> AttackSpeeds = new List<float>();
	
	// List of times between enemies start running at the player
	private List<float> AttackTimings = new List<float>();
	/// <summary>
	/// Both indexes wrap to 0 on reaching the length of their list.
	/// </summary>
	private int CurrentAttackSpeedIndex = 0;
	private int CurrentAttackTimeIndex = 0;
	private int TotalPermissionsGiven = 0;

	public float DelayAfterHittingPlayer = 0.1f;
	public float DelayAfterEnemyInterrupted = 0.8f;
	public float DelayAfterEnemyGrabbed = 1.2f;
	public float UpdateFormationTimer = 0.3f;

	private void AddDebugKillToDebugMenu() {
		SingletonBehaviour<DebugManager>.Instance.AddDebugDisplay(DrawDebug);
	}

	private void DrawDebug() {
		var width = Screen.width * 0.2F;
		var height = Screen.height * 0.1F;

		if (GUI.Button(new Rect(Screen.width - width * 2, Screen.height * 0.15f, width, height), "DEBUG KILL")) {
			SingletonBehaviour<AICoordinator>.Instance.KillAllEnemies();
		}
	}

	private void KillAllEnemies() {
		var allEnemies = FindObjectsOfType(typeof(EnemyController)) as EnemyController[];
		foreach (var en in allEnemies) {
			en.DebugKill();
		}
	}

	// If the player dies remove him
	private void RemovePlayer() {
		// Clearing player lets UpdatePlayer pick up LocalPlayer again on a later tick.
		player = null;
		tutorialMonitor.RemoveAllCheckers();
	}
	
	void Start () {
		// Ticks immediately and then every 0.1 s. UpdateFormation is started from the first tick.
		InvokeRepeating("UpdateCoordinator", 0f, updateRate);
		
		formation = new Formation_Single(minSafeZoneFromOpponent, enemySpacingOffset);

		SetDefaultAttackSpeeds();
		AddDebugKillToDebugMenu();

		SingletonBehaviour<LevelManager>.Instance.LevelCleared += RemovePlayer;
		SingletonBehaviour<LevelManager>.Instance.LevelFail += RemovePlayer;
		SingletonBehaviour<LevelManager>.Instance.LevelQuit += RemovePlayer;
	}

	void OnDestroy() {
		// LevelManager may already be gone at shutdown, in which case there is nothing to
		// unsubscribe from.
		if (SingletonBehaviour<LevelManager>.Instance == null) {
			return;
		}

		SingletonBehaviour<LevelManager>.Instance.LevelCleared -= RemovePlayer;
		SingletonBehaviour<LevelManager>.Instance.LevelFail -= RemovePlayer;
		SingletonBehaviour<LevelManager>.Instance.LevelQuit -= RemovePlayer;
	}

	public void StartTutorialMonitor() {
		// Cancelling first avoids running two repeating invokes when this is called again.
		if (IsInvoking("UpdateTutorials")) {
			CancelInvoke("UpdateTutorials");
		}

		if (SingletonBehaviour<TutorialManager>.Instance.IsTutorialLevel(Application.loadedLevelName)
		    || SingletonBehaviour<EnemyIntroManager>.Instance.IsEnemyIntroLevel()) {
			InvokeRepeating("UpdateTutorials", 0f, tutorialUpdateRate);
		}
	}
	
	// On a time delay this update will determine who in the coordinated system will fight whom
	public void UpdateCoordinator () {
		UpdatePlayer();
		UpdateEnemyTokens();
	
		// If the update function isn't respaning get it going
		if (!IsInvoking("UpdateFormation"))
			InvokeRepeating("UpdateFormation", UpdateFormationTimer, UpdateFormationTimer);			
	}

	// Update tutorial monitor
	private void UpdateTutorials() {
		tutorialMonitor.Update();
	}
	
	
	// Return the amount of enemies we're dealign with
	public int GetEnemyCount()
	{
		return ( enemies.Count );
	}
	

	public List<EnemyController> AllEnemies
	{
		get { return enemies; }
	}

	public bool GlobalAIDisabled { get { return aiDisabled; } }

	private void UpdatePlayer()
	{
		// LocalPlayer is only looked up while no player is held.
		if (player == null) {

			if (PlayerController.LocalPlayer != null) {
				player = PlayerController.LocalPlayer.gameObject.transform;
			}
			else {
				player = null;
			}

		}
	}

	private void UpdateEnemyTokens()
	{
		if (aiDisabled) {
			return;
		}

		if (enemies.Count() == 0) {
			return;
		}

		var nextAttackTime = DetermineNextAttackTime();
		// A lone enemy without a token waits 1.5 s instead of the next timing.
		if (enemies.Count() == 1 && !enemies[0].HasCombatToken) {
			nextAttackTime = 1.5f;
		}

		// A pending permission keeps its time, so the ticks every 0.1 s never postpone it.
		if (!IsInvoking("GiveAttackPermission")) {
			Invoke("GiveAttackPermission", nextAttackTime);
		}
	}
	
	// Updates the x/y positions that enemies should try to reach
	private void UpdateFormation()
	{
		if( formation != null ) {
			formation.Update(enemies);
		}
	}


	// Add tutorial event
	public void AddTutorialEvent(ScriptableObject checkType) {
		// This local shadows the field. Checks get the player's GameObject, or null when there is
		// no local player.
		var player = PlayerController.LocalPlayer != null
			? PlayerController.LocalPlayer.gameObject
			: null;

		// Figure out the type of check to do
		TutorialEventCheck check = null;
		// Each check is a fresh instance, so the asset passed in is not changed. Only the distance
		// checks copy maxDistance, and types not listed add nothing.
		if (checkType is TutorialEventCheck_KickDistance) {
			check = ScriptableObject.CreateInstance<TutorialEventCheck_KickDistance>();
		} else if (checkType is TutorialEventCheck_PunchDistance) {
			check = ScriptableObject.CreateInstance<TutorialEventCheck_PunchDistance>();
		} else if (checkType is TutorialEventCheck_KickDistanceLeft) {
			check = ScriptableObject.CreateInstance<TutorialEventCheck_KickDistanceLeft>();
		} else if (checkType is TutorialEventCheck_PunchDistanceLeft) {
			check = ScriptableObject.CreateInstance<TutorialEventCheck_PunchDistanceLeft>();
		} else if (checkType is TutorialEventCheck_BarricadeAppeared) {
			check = ScriptableObject.CreateInstance<TutorialEventCheck_BarricadeAppeared>();
		} else if (checkType is TutorialEventCheck_IntroDistance) {
			check = ScriptableObject.CreateInstance<TutorialEventCheck_IntroDistance>();
			((TutorialEventCheck_IntroDistance)check).maxDistance = ((TutorialEventCheck_IntroDistance)checkType).maxDistance;
		} else if (checkType is TutorialEventCheck_Distance) {
			check = ScriptableObject.CreateInstance<TutorialEventCheck_Distance>();
			((TutorialEventCheck_Distance)check).maxDistance = ((TutorialEventCheck_Distance)checkType).maxDistance;
		} else if (checkType is TutorialEventCheck_DistanceLeft) {
			check = ScriptableObject.CreateInstance<TutorialEventCheck_DistanceLeft>();
			((TutorialEventCheck_DistanceLeft)check).maxDistance = ((TutorialEventCheck_DistanceLeft)checkType).maxDistance;
		}

		if (check != null) {
			check.Init(enemies, player);
			tutorialMonitor.AddChecker(check);
		}
	}
		
	// Attack timings
	public void SetAttackSpeeds(List<float> inAttackSpeeds) {
		// The caller's list is kept by reference. An empty or null list gives speed 1.
		AttackSpeeds = inAttackSpeeds;
	}
	
	public void SetDefaultAttackSpeeds() {
		AttackSpeeds.Clear();
		AttackSpeeds.Add(1.0f);
	}
	
	public void SetAttackTimings(List<float> inAttackTimings) {
		// A new list restarts at its first entry. An empty list is replaced by the single 4 s
		// default.
		CurrentAttackTimeIndex = 0;
		
		if (inAttackTimings.Count == 0) {
			NTExtensions.LogWarningTime("AI Coordinator is given a zero length attack timings. Using Deafault");
			SetDefaultAttackTimings();
			return;
		}
		AttackTimings = inAttackTimings;
	}
	
	public void SetDefaultAttackTimings() {
		AttackTimings = new List<float>();
		AttackTimings.Clear();
		AttackTimings.Add(4.0f);
	}
	
	/// <summary>
	/// Reads without advancing; GiveAttackPermission advances the index after handing out a token.
	/// For example, timings [2, 3] give gaps of 2, 3, 2, and so on.
	/// </summary>
	protected float DetermineNextAttackTime()
	{
		
		if (AttackTimings.Count == 0) {
			return 2.0f;
		}
		
		if(CurrentAttackTimeIndex >= AttackTimings.Count) {
			CurrentAttackTimeIndex = 0;
		}
		
		float nextTimeGap = AttackTimings[CurrentAttackTimeIndex];
		
		return ( nextTimeGap );
	}
	
	protected void GiveAttackPermission()
	{
		// If there are no enemies just don't bother 		
		if (enemies.Count() == 0) {
			return;
		}
		
		int leftAttackers = 0; int rightAttackers = 0; int rangedAttackers = 0;
		CountAttackTokens( enemies, out leftAttackers, out rightAttackers, out rangedAttackers);
		// While both sides hold a token, no more tokens are handed out.
		if (leftAttackers > 0 && rightAttackers > 0) {
			return;
		}
		
		if (aiDisabled) {
			return;
		}

		// If one side is taken, the next attacker goes to the other side. With neither taken, it
		// is Any.
		CombatToken attackDirection = CombatToken.Any;
		if (leftAttackers > 0) {
			attackDirection = CombatToken.CombatRight;
		}
		else if (rightAttackers > 0) {
			attackDirection = CombatToken.CombatLeft;
		}

		// Ranged enemies are only chosen while no ranged enemy holds a token.
		int nextEnemyToAttack = FindEnemyToAttack(EnemyIndexToAttack, attackDirection, rangedAttackers == 0);	
		if (nextEnemyToAttack >= 0) {
			EnemyIndexToAttack = nextEnemyToAttack;
			EnemyController nextEnemy = enemies[EnemyIndexToAttack];
			// Tell that enemy that he's been chosen as the next attacker
			if (attackDirection == CombatToken.Any) {
				if (nextEnemy.CharacterFacing == Facing.Left) {
					attackDirection = CombatToken.CombatLeft;
				} else {
					attackDirection = CombatToken.CombatRight;
				}
			}
			nextEnemy.GiveCombatToken(attackDirection);
			nextEnemy.StartAttacking();
			TotalPermissionsGiven++;
			
			// Figure out how fast should this guy run
			float newSpeed = CalculateNextRunSpeed();
			nextEnemy.SetRunSpeedMultiplier(newSpeed);
						
			// Determine the next speeds to update
			if (++CurrentAttackTimeIndex >= AttackTimings.Count) {
				CurrentAttackTimeIndex = 0;
			}
			
			// The next search starts after this enemy, so tokens rotate through the list.
			EnemyIndexToAttack++;
		}
	}

	// Will return -1 is not enemy can currently attack
	private int FindEnemyToAttack(int StartIndex, CombatToken AttackDirection, bool AllowRanged)
	{
		int IndexToAttack = StartIndex;
		int iterationCount = 0;
		bool foundEnemy    = false;
		
		// A special case: if there's one enemy it will play a bit fast and loose
		if (enemies.Count == 1) {
			if (enemies[0].CanAttack()) {
				return 0;
			}
			else {
				return (-1);
			}
		}

		do {
			
			if ( IndexToAttack >= enemies.Count() || IndexToAttack < 0)
				IndexToAttack = 0;
			
			if ( !enemies[IndexToAttack].HasCombatToken 
			    && enemies[IndexToAttack].CanAttack() 
			    && (AllowRanged || !enemies[IndexToAttack].IsRangedBehaviour) 
			    && (enemies[IndexToAttack].IsRangedBehaviour || AttackDirection == CombatToken.Any || 
				    (AttackDirection == CombatToken.CombatLeft && enemies[IndexToAttack].CharacterFacing == Facing.Left) || 
				    (AttackDirection == CombatToken.CombatRight && enemies[IndexToAttack].CharacterFacing != Facing.Left))) 
			{
				foundEnemy = true;
				break;
			} 
			else 
			{
				IndexToAttack++;
			}
			
			iterationCount++;
		} while (iterationCount < enemies.Count());
		
		if (!foundEnemy) {
			IndexToAttack = -1;
		}
		
		return ( IndexToAttack );
	}
	
	/// <summary>
	/// Cycles through AttackSpeeds in order. For example, [0.8, 1.2] gives 0.8, 1.2, 0.8. A missing
	/// or zero speed becomes 1.
	/// </summary>
	private float CalculateNextRunSpeed()
	{
		
		// By default speed is zero and thats bad
		float newSpeed = 0f;

		// If there are speeds in the array, chose one
		if (AttackSpeeds != null && AttackSpeeds.Count > 0) {
			
			// Just a sanity check
			if (CurrentAttackSpeedIndex >= AttackSpeeds.Count) {
				CurrentAttackSpeedIndex = 0;
			}
			
			// Get the next speed
			newSpeed = AttackSpeeds[CurrentAttackSpeedIndex];
			
			// Move the index around
			if (++CurrentAttackSpeedIndex >= AttackSpeeds.Count) {
				CurrentAttackSpeedIndex = 0;
			}
		}

		// If we're still at zero, set the speed to some default value
        if (newSpeed == 0f) {
            newSpeed = 1f;
        }

		return ( newSpeed );
	}	
	
	private int CountAttackingEnemies(List<EnemyController> enemies) {
		
		int count = 0;
		
		foreach (var enemy in enemies) {
			if ( enemy.HasCombatToken ) {
				++count;
			}
		}
		
		return ( count );
	}
	
	/// <summary>
	/// Ranged holders are counted only as ranged. Holders with None or Any count on neither side.
	/// </summary>
	private void CountAttackTokens(List<EnemyController> enemies, out int leftAttackers, out int rightAttackers, out int rangedAttackers) {

		leftAttackers = 0;
		rightAttackers = 0;
		rangedAttackers = 0;
		
		foreach (var enemy in enemies) {
			if (enemy.HasCombatToken) {
				if (enemy.IsRangedBehaviour) {
						rangedAttackers++;
				}
				else if (enemy.EnemyCombatToken == CombatToken.CombatLeft) {
						leftAttackers++;
				}
				else if (enemy.EnemyCombatToken == CombatToken.CombatRight) {
						rightAttackers++;
				}
			}
		}
	}
	
	public void StopAllEnemiesAttacking() {
		
		// Stays set until NewWaveStarting or EnableAllEnemy. Until then, UpdateEnemyTokens and
		// GiveAttackPermission return early.
		aiDisabled = true;
		
		// Stop the coordinator
		if (IsInvoking("GiveAttackPermission")) {
			CancelInvoke("GiveAttackPermission");
		}
		
		// Stop the enemies
		foreach (var enemy in enemies) {
			enemy.StopAttacking();
		}
	}
	
	public void NewWaveStarting() {
		aiDisabled = false;
		TotalPermissionsGiven = 0;
	}
	
	public void OnEnemyResponded() {
		
		// Check if it is time to kick start the attakc sequence
		if (enemies.Count() > 1) {
			KickStartAttacking();
		}
	}
	
	public void KickStartAttacking() {
		// Drops the pending timed permission and gives one now. The next tick schedules a fresh
		// one.
		if (IsInvoking("GiveAttackPermission")) {
			CancelInvoke("GiveAttackPermission");
		}
		
		GiveAttackPermission();
	}
	
	public void OnEnemyHitPlayer() {
		
	}
	
	public void OnEnemyAttackInterrupted() {
	}
	
	public void OnEnemyGrabbed() {
	}
	
	public void OnEnemyGivenUp() {
	}
	
	public void OnEnemyAttacking(EnemyController enemy)	{
	}
	
	void Awake() {
	}
	
	public void RegisterEnemy(EnemyController newEnemy) {
		
		 bool shouldRestartAttack = false;
		
		// If this is the first enemy reset the loop
		if (enemies.Count() == 0) {
			shouldRestartAttack = true;
		}
		
		// A duplicate is only logged, so its Died handler is never added twice.
		if (enemies.Contains(newEnemy) == false) {
			newEnemy.SetProneDuration(EnemyProneDuration);
			newEnemy.DisabledByCoordinator = aiDisabled;
			enemies.Add(newEnemy);
			CombatHealth health = newEnemy.GetComponent<CombatHealth>();
			// Requires a CombatHealth on the enemy. Without one, GetComponent returns null and
			// this line throws.
			health.Died += OnEnemyDied;
		} else {
			NTExtensions.LogWarningTime("An attempt has been made to Register the same enemy twice");
		}
		
		// If the enemies need new attack instructions
		if (shouldRestartAttack) {
			CancelInvoke("GiveAttackPermission");
			Invoke("GiveAttackPermission", 0.1f);
		}
	}
	
	private void OnEnemyDied(CombatHealth health) {

		EnemyController enemy = health.GetComponent<EnemyController>();
		if (enemy != null) {
			UnregisterEnemy(enemy);
			// The handler is only removed when the dying object has an EnemyController.
			health.Died -= OnEnemyDied;
		}
	}
	
	public void UnregisterEnemy(EnemyController enemy) {
		// Removing an enemy that is not in the list does nothing.
		enemies.Remove(enemy);
	}

	/// <summary>
	/// GameObjects are deactivated but stay registered, so EnableAllEnemy can reactivate them.
	/// </summary>
	public void DisableAllEnemy() {
		aiDisabled = true;
		for (int i = 0; i < enemies.Count; ++i) {
			enemies[i].DisabledByCoordinator = aiDisabled;
			enemies[i].gameObject.SetActive(false);
		}
	}

	public void EnableAllEnemy() {
		aiDisabled = false;
		for (int i = 0; i < enemies.Count; ++i) {
			enemies[i].DisabledByCoordinator = aiDisabled;
			enemies[i].gameObject.SetActive(true);
		}
	}
}
