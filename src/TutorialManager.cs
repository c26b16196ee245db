/*
 * Tutorial flow for a side-on brawler: check objects compare enemy and player x positions and
 * raise gameplay events through EventDistributor, and TutorialManager routes those events to
 * tutorial stages. In Awake the manager registers RecieveEvent with the distributor and applies
 * saved progress from PlayerPrefs. Each scene load, OnLevelWasLoaded picks the unfinished stages
 * bound to that scene. The first of them to answer an event with Active becomes the single active
 * stage and is ticked every frame until it reports Done. PlayMaker FSM events mark each start and
 * finish. Progress is written as a pipe-delimited string to PlayerPrefs and posted to a server,
 * and DoDownLoad can replace it with server data.
 */
#define NT_NOT_GOLDMASTER
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Raises EnemyInDistance when a living enemy is to the player's right within maxDistance. It then
/// disarms, and re-arms when that enemy dies, or when it can attack and is not backing off. The
/// enemies and player it reads are the inherited fields set by the constructor.
/// </summary>
public class TutorialEventCheck_Distance : TutorialEventCheck
{
	/// <summary>
	/// Stores the list reference, not a copy, so enemies the owner adds or removes are seen on
	/// later Update calls.
	/// </summary>
	public TutorialEventCheck_Distance(List<EnemyController> _enemies, GameObject _player)
	{
		this.enemies = _enemies;
		this.player = _player;
	}

	/// <summary>
	/// Returns true only when the check is finished, which is when the list is empty after a wave
	/// has started. Otherwise it returns false and keeps polling.
	/// </summary>
	public override bool Update()
	{
		// The wave counts as started the first time the list holds an enemy, so an empty list
		// before spawning reads as "not yet" rather than "wave cleared".
		if (!this.waveStarted && this.enemies.Count > 0)
		{
			this.waveStarted = true;
			this.checkActive = true;
		}
		if (!this.waveStarted)
		{
			return false;
		}
		// A destroyed enemy compares equal to null under Unity's operator, so a removed or dead
		// tracked enemy re-arms the check.
		if (this.lastEnemy == null || this.lastEnemy.gameObject.GetComponent<CombatHealth>().IsDead)
		{
			this.checkActive = true;
			this.lastEnemy = null;
		}
		foreach (EnemyController enemyController in this.enemies)
		{
			if (!enemyController.gameObject.GetComponent<CombatHealth>().IsDead)
			{
				if (this.checkActive)
				{
					// The difference is signed, so a positive value means the enemy is to the
					// right. Example: enemy at x=5, player at x=3, maxDistance 3 gives 2, which
					// lies in (0, 3), so the event fires.
					float distanceX = enemyController.transform.position.x - this.player.transform.position.x;
					if (distanceX < this.maxDistance && distanceX > 0f)
					{
						SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.EnemyInDistance, enemyController.gameObject, 0));
						// Disarming lets only one event go out per approach. The rest of this pass
						// only looks for lastEnemy becoming ready again.
						this.checkActive = false;
						this.lastEnemy = enemyController;
					}
				}
				else if (enemyController == this.lastEnemy && enemyController.CanAttack() && !enemyController.MovementControl.IsBackingOff)
				{
					// Once re-armed, enemies later in the same pass are tested for distance again,
					// so a second event can fire within one call.
					this.checkActive = true;
				}
			}
		}
		// Clearing lastEnemy lets the object end without holding a reference to a dead enemy.
		if (this.enemies.Count == 0)
		{
			this.lastEnemy = null;
			return true;
		}
		if (this.enemies == null || this.player == null)
		{
			this.lastEnemy = null;
			return true;
		}
		return false;
	}

	private bool waveStarted;

	private EnemyController lastEnemy;

	/// <summary>
	/// At the default of 0 the range (0, 0) is empty and nothing fires, so whoever creates the
	/// check has to set it.
	/// </summary>
	public float maxDistance;

	private bool checkActive = true;
}

/// <summary>
/// Mirror of TutorialEventCheck_Distance for enemies on the player's left, raising
/// EnemyInDistanceLeft. Example: enemy at x=1, player at x=3, maxDistance 3 gives -2, which lies in
/// (-3, 0), so the event fires.
/// </summary>
public class TutorialEventCheck_DistanceLeft : TutorialEventCheck
{
	public TutorialEventCheck_DistanceLeft(List<EnemyController> _enemies, GameObject _player)
	{
		this.enemies = _enemies;
		this.player = _player;
	}

	public override bool Update()
	{
		if (!this.waveStarted && this.enemies.Count > 0)
		{
			this.waveStarted = true;
			this.checkActive = true;
		}
		if (!this.waveStarted)
		{
			return false;
		}
		if (this.lastEnemy == null || this.lastEnemy.gameObject.GetComponent<CombatHealth>().IsDead)
		{
			this.checkActive = true;
			this.lastEnemy = null;
		}
		foreach (EnemyController enemyController in this.enemies)
		{
			if (!enemyController.gameObject.GetComponent<CombatHealth>().IsDead)
			{
				if (this.checkActive)
				{
					float distanceX = enemyController.transform.position.x - this.player.transform.position.x;
					if (distanceX > -this.maxDistance && distanceX < 0f)
					{
						SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.EnemyInDistanceLeft, enemyController.gameObject, 0));
						this.checkActive = false;
						this.lastEnemy = enemyController;
					}
				}
				else if (enemyController == this.lastEnemy && enemyController.CanAttack() && !enemyController.MovementControl.IsBackingOff)
				{
					this.checkActive = true;
				}
			}
		}
		if (this.enemies.Count == 0)
		{
			this.lastEnemy = null;
			return true;
		}
		if (this.enemies == null || this.player == null)
		{
			this.lastEnemy = null;
			return true;
		}
		return false;
	}

	private bool waveStarted;

	private EnemyController lastEnemy;

	public float maxDistance;

	private bool checkActive = true;
}

/// <summary>
/// Same arming scheme as TutorialEventCheck_Distance, but it measures absolute x distance, so
/// enemies on either side count, and maxDistance defaults to 3.
/// </summary>
public class TutorialEventCheck_IntroDistance : TutorialEventCheck
{
	public TutorialEventCheck_IntroDistance(List<EnemyController> _enemies, GameObject _player)
	{
		this.enemies = _enemies;
		this.player = _player;
	}

	public override bool Update()
	{
		if (!this.waveStarted && this.enemies.Count > 0)
		{
			this.waveStarted = true;
			this.checkActive = true;
		}
		if (!this.waveStarted)
		{
			return false;
		}
		if (this.lastEnemy == null || this.lastEnemy.gameObject.GetComponent<CombatHealth>().IsDead)
		{
			this.checkActive = true;
			this.lastEnemy = null;
		}
		foreach (EnemyController enemyController in this.enemies)
		{
			if (!enemyController.gameObject.GetComponent<CombatHealth>().IsDead)
			{
				if (this.checkActive)
				{
					// Example: enemy at x=1, player at x=3 gives |−2| = 2 < 3, so it fires. An
					// enemy at exactly the player's x gives 0 and does not.
					float distanceX = Mathf.Abs(enemyController.transform.position.x - this.player.transform.position.x);
					if (distanceX < this.maxDistance && distanceX > 0f)
					{
						SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.EnemyInIntroDistance, enemyController.gameObject, 0));
						this.checkActive = false;
						this.lastEnemy = enemyController;
					}
				}
				else if (enemyController == this.lastEnemy && enemyController.CanAttack() && !enemyController.MovementControl.IsBackingOff)
				{
					this.checkActive = true;
				}
			}
		}
		if (this.enemies.Count == 0)
		{
			this.lastEnemy = null;
			return true;
		}
		if (this.enemies == null || this.player == null)
		{
			return true;
		}
		return false;
	}

	private bool waveStarted;

	private EnemyController lastEnemy;

	public float maxDistance = 3f;

	private bool checkActive = true;
}

/// <summary>
/// One-shot check with no arming state. The first living enemy with a current attack that stands
/// within 1.5 units to the player's right raises EnemyInKickDistance, and the check then returns
/// true and is finished.
/// </summary>
public class TutorialEventCheck_KickDistance : TutorialEventCheck
{
	public TutorialEventCheck_KickDistance(List<EnemyController> _enemies, GameObject _player)
	{
		this.enemies = _enemies;
		this.player = _player;
	}

	public override bool Update()
	{
		foreach (EnemyController enemyController in this.enemies)
		{
			if (!enemyController.gameObject.GetComponent<CombatHealth>().IsDead)
			{
				// Only enemies whose CombatAttackComponent has a CurrentAttack set are considered,
				// so an idle enemy standing close never triggers it.
				if (enemyController.gameObject.GetComponent<CombatAttackComponent>().CurrentAttack != null)
				{
					float distanceX = enemyController.transform.position.x - this.player.transform.position.x;
					// Example: enemy at x=4.2, player at x=3 gives 1.2, which lies in (0, 1.5), so
					// the event is sent.
					if (distanceX < 1.5f && distanceX > 0f)
					{
						SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.EnemyInKickDistance, enemyController.gameObject, 0));
						return true;
					}
				}
			}
		}
		if (this.enemies == null || this.player == null)
		{
			return true;
		}
		return false;
	}
}

/// <summary>
/// Left-side mirror of the kick check. It fires EnemyInKickDistanceLeft for an attacking enemy
/// whose x offset lies in (-1.5, 0).
/// </summary>
public class TutorialEventCheck_KickDistanceLeft : TutorialEventCheck
{
	public TutorialEventCheck_KickDistanceLeft(List<EnemyController> _enemies, GameObject _player)
	{
		this.enemies = _enemies;
		this.player = _player;
	}

	public override bool Update()
	{
		foreach (EnemyController enemyController in this.enemies)
		{
			if (!enemyController.gameObject.GetComponent<CombatHealth>().IsDead)
			{
				if (enemyController.gameObject.GetComponent<CombatAttackComponent>().CurrentAttack != null)
				{
					float distanceX = enemyController.transform.position.x - this.player.transform.position.x;
					if (distanceX > -1.5f && distanceX < 0f)
					{
						SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.EnemyInKickDistanceLeft, enemyController.gameObject, 0));
						return true;
					}
				}
			}
		}
		if (this.enemies == null || this.player == null)
		{
			return true;
		}
		return false;
	}
}

/// <summary>
/// Same test as the kick check, 1.5 units to the right with an attack in progress, but it sends
/// EnemyInPunchDistance.
/// </summary>
public class TutorialEventCheck_PunchDistance : TutorialEventCheck
{
	public TutorialEventCheck_PunchDistance(List<EnemyController> _enemies, GameObject _player)
	{
		this.enemies = _enemies;
		this.player = _player;
	}

	public override bool Update()
	{
		foreach (EnemyController enemyController in this.enemies)
		{
			if (!enemyController.gameObject.GetComponent<CombatHealth>().IsDead)
			{
				if (enemyController.gameObject.GetComponent<CombatAttackComponent>().CurrentAttack != null)
				{
					float distanceX = enemyController.transform.position.x - this.player.transform.position.x;
					if (distanceX < 1.5f && distanceX > 0f)
					{
						SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.EnemyInPunchDistance, enemyController.gameObject, 0));
						return true;
					}
				}
			}
		}
		if (this.enemies == null || this.player == null)
		{
			return true;
		}
		return false;
	}
}

/// <summary>
/// Left-side version of the punch check. It sends EnemyInPunchDistanceLeft for offsets in (-1.5,
/// 0).
/// </summary>
public class TutorialEventCheck_PunchDistanceLeft : TutorialEventCheck
{
	public TutorialEventCheck_PunchDistanceLeft(List<EnemyController> _enemies, GameObject _player)
	{
		this.enemies = _enemies;
		this.player = _player;
	}

	public override bool Update()
	{
		foreach (EnemyController enemyController in this.enemies)
		{
			if (!enemyController.gameObject.GetComponent<CombatHealth>().IsDead)
			{
				if (enemyController.gameObject.GetComponent<CombatAttackComponent>().CurrentAttack != null)
				{
					float distanceX = enemyController.transform.position.x - this.player.transform.position.x;
					if (distanceX > -1.5f && distanceX < 0f)
					{
						SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.EnemyInPunchDistanceLeft, enemyController.gameObject, 0));
						return true;
					}
				}
			}
		}
		if (this.enemies == null || this.player == null)
		{
			return true;
		}
		return false;
	}
}

/// <summary>
/// Singleton that owns every tutorial stage, allows at most one active stage at a time, and
/// persists which stages are complete.
/// </summary>
public class TutorialManager : SingletonBehaviour<TutorialManager>
{
	/// <summary>
	/// Set true in Awake and not assigned anywhere else in this class. RecieveEvent ignores all
	/// events while it is false.
	/// </summary>
	public bool IsTutorialMode { get; private set; }

	public bool IsTutorialActiveNow
	{
		get
		{
			return this.activeTutorialStage != null;
		}
	}

	public bool IfUnityADDTutorial
	{
		get
		{
			// True while the active stage is either an add-damage tutorial or a
			// slow-down-weapon-time tutorial.
			return !(this.activeTutorialStage == null) && (this.activeTutorialStage.IsAddDamageTutorial() || this.activeTutorialStage.IsUnityAddSlowDownWeaponTime());
		}
	}

	public bool IsAddDamageTutorial
	{
		get
		{
			return this.activeTutorialStage != null && this.activeTutorialStage.IsAddDamageTutorial();
		}
	}

	public bool IsWeaponTutorialActiveNow
	{
		get
		{
			return this.activeTutorialStage != null && this.activeTutorialStage.IsWeaponTutorial();
		}
	}

	/// <summary>
	/// Start-up order matters here. The player id and channel index are read before Load runs,
	/// because an empty save makes LoadTrust call Save, which posts using them.
	/// </summary>
	private void Awake()
	{
		this.firstloadtutorialManflag = false;
		this.switchloadtutorialManflag = false;
		this.ifSuccessDownLoadTutorial = false;
		this.ifsuccessdownloadtutorial2 = false;
		// PlayerPrefs.GetInt returns 0 when the key is missing, so ChannleType[0] is used,
		// replacing the field's default of 2. A stored value outside 0..7 makes WaitSave and
		// WaitLoad throw.
		this.channelcode = PlayerPrefs.GetInt("fightbackpackagename");
		this.muserid = PlayerPrefs.GetString("fightbackuserid");
		this.muserid = WWW.UnEscapeURL(this.muserid);
		// Routes data downloaded by WaitLoad into the same parser used for the local save.
		this.tutorialManagerdate += this.LoadTrust;
		this.fsm = base.GetComponent<PlayMakerFSM>();
		this.IsTutorialMode = true;
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(new EventDistributor.OnEventRecieveDel(this.RecieveEvent));
		this.OnTutorialFinish += this.Save;
		// Started by name so that DoDownLoad can stop it by name; StopCoroutine(string) only
		// affects coroutines started with a string.
		base.StartCoroutine("Load");
	}

	private void Update()
	{
		if (this.activeTutorialStage != null)
		{
			// Tick runs before doUpdate on every frame while a stage is active.
			this.activeTutorialStage.Tick();
			this.activeTutorialStage.doUpdate();
		}
	}

	/// <summary>
	/// Precondition: a stage must be active. With none, activeTutorialStage is null and this
	/// throws, as do the two bad-input forwarders below.
	/// </summary>
	public bool activeTutorialStageWait()
	{
		return this.activeTutorialStage.ShouldInputBeDisabled();
	}

	public void RecieveBadTutorialSwipe(SwipeType swipeDirection)
	{
		this.activeTutorialStage.RecieveBadSwipe(swipeDirection);
	}

	public void RecieveBadTutorialTap(Facing tapDirection)
	{
		this.activeTutorialStage.RecieveBadTap(tapDirection);
	}

	public void AfterShowTower2Floor1Text()
	{
		// Calls the local RecieveEvent directly, bypassing EventDistributor, so only this manager
		// sees the event.
		this.RecieveEvent(new GameplayEvent(GameplayEvent.Type.UnityTutorialTower2Floor1TextShow, null, 0));
	}

	public void AfterShowBarrelTutorialEnd()
	{
		this.RecieveEvent(new GameplayEvent(GameplayEvent.Type.unityAdd_BarrelTutorialTextShow, null, 0));
		// Invokes the HideUnityMidKickTextMethod delegate without a null check, so something must
		// be subscribed or the call throws.
		SingletonBehaviour<TutorialManager>.Instance.HideUnityMidKickTextMethod();
	}

	public void AfterAddDamageTutorial()
	{
		this.RecieveEvent(new GameplayEvent(GameplayEvent.Type.unityaddTower2Floor1addDamageShow, null, 0));
	}

	public void RecieveEventUNITY()
	{
		UnityEngine.Debug.Log("快速上弹结束");
		// The slow-down event is handled synchronously here. waitFram then broadcasts
		// EnemyInIntroDistance at the end of the frame, with no source object.
		this.RecieveEvent(new GameplayEvent(GameplayEvent.Type.unityTutorialSlowDownWeaponTime, null, 0));
		base.StartCoroutine(this.waitFram());
	}

	private IEnumerator waitFram()
	{
		yield return new WaitForEndOfFrame();
		// Sent through the distributor rather than directly, so every registered listener receives
		// it, including this manager.
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.EnemyInIntroDistance, null, 0));
		yield break;
	}

	/// <summary>
	/// Two modes. With an active stage, only that stage gets the event, and a Done result clears it
	/// and sends OnTutorialFinished. With none, the event is offered to each unfinished stage of
	/// this level in list order, and the first to return Active claims it. The current wave number
	/// goes with each event.
	/// </summary>
	public void RecieveEvent(GameplayEvent cEvent)
	{
		// The list stays empty until OnLevelWasLoaded fills it, so events before the first scene
		// load are dropped.
		if (this.tutorialForThisLevel.Count == 0)
		{
			return;
		}
		if (!this.IsTutorialMode)
		{
			return;
		}
		if (this.activeTutorialStage != null)
		{
			if (this.activeTutorialStage == null)
			{
				return;
			}
			// The active stage only receives events while it reports input disabled; other events
			// are discarded.
			if (!this.activeTutorialStage.ShouldInputBeDisabled())
			{
				return;
			}
			TutorialStage.Phase phase = this.activeTutorialStage.RecieveEvent(cEvent, this.waveNumber);
			if (phase == TutorialStage.Phase.Done)
			{
				this.activeTutorialStage = null;
				if (this.fsm != null)
				{
					this.fsm.Fsm.Event("OnTutorialFinished");
				}
			}
		}
		else
		{
			// List order decides priority: once a stage goes Active the loop stops, and later
			// stages never see that event.
			for (int i = 0; i < this.tutorialForThisLevel.Count; i++)
			{
				TutorialStage tutorialStage = this.tutorialForThisLevel[i];
				if (!(tutorialStage == null))
				{
					if (tutorialStage.State != TutorialStage.Phase.Done)
					{
						TutorialStage.Phase phase2 = tutorialStage.RecieveEvent(cEvent, this.waveNumber);
						if (phase2 == TutorialStage.Phase.Active)
						{
							this.activeTutorialStage = tutorialStage;
							if (this.fsm != null)
							{
								this.fsm.Fsm.Event("OnTutorialStarted");
							}
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Drops the active stage without calling Reset or CancelGameplayModifiers on it, unlike
	/// OnLevelWasLoaded, and still signals the FSM.
	/// </summary>
	public void CancelTutorial()
	{
		this.activeTutorialStage = null;
		if (this.fsm != null)
		{
			this.fsm.Fsm.Event("OnTutorialFinished");
		}
	}

	public void PauseTutorial(bool bPausing)
	{
		if (this.activeTutorialStage != null)
		{
			this.activeTutorialStage.PauseTutorial(bPausing);
		}
	}

	public bool MatchesSwipeTutorial(SwipeType type)
	{
		// With no active stage every swipe is accepted; otherwise the active stage decides.
		return this.activeTutorialStage == null || this.activeTutorialStage.CheckSwipeEvent(type);
	}

	public bool MatchesTapTutorial(Facing facing)
	{
		return this.activeTutorialStage == null || this.activeTutorialStage.CheckTapEvent(facing);
	}

	/// <summary>
	/// Resets every stage in tutorialStages. It neither saves nor clears the fired flags.
	/// </summary>
	public void nextTutorial()
	{
		foreach (TutorialStage tutorialStage in this.tutorialStages)
		{
			tutorialStage.Reset();
		}
	}

	private void OnDestroy()
	{
		if (SingletonBehaviour<EventDistributor>.Instance != null)
		{
			// A new delegate instance still removes the registration, because delegate equality
			// compares target and method.
			SingletonBehaviour<EventDistributor>.Instance.UnregisterDelegate(new EventDistributor.OnEventRecieveDel(this.RecieveEvent));
		}
		this.OnTutorialFinish -= this.Save;
	}

	private void OnApplicationQuit()
	{
		this.Save();
	}

	private void OnApplicationPause(bool didPause)
	{
		// Saves when the app is sent to the background, but not while the SplashScreen scene is
		// loaded.
		if (Application.loadedLevelName != "SplashScreen" && didPause)
		{
			this.Save();
		}
	}

	/// <summary>
	/// Rebuilds the per-level list. Example: stage A bound to "Level1" unfinished, B bound to
	/// "Level1" Done, C bound to "Level2"; loading "Level1" leaves [A]. A stage active at load time
	/// is reset and its modifiers cancelled first.
	/// </summary>
	private void OnLevelWasLoaded()
	{
		if (this.activeTutorialStage != null)
		{
			this.activeTutorialStage.Reset();
			this.activeTutorialStage.CancelGameplayModifiers();
		}
		this.activeTutorialStage = null;
		this.tutorialForThisLevel.Clear();
		for (int i = 0; i < this.tutorialStages.Count; i++)
		{
			TutorialStage tutorialStage = this.tutorialStages[i];
			if (tutorialStage != null)
			{
				if (tutorialStage.State != TutorialStage.Phase.Done)
				{
					// Ordinal comparison against the loaded scene name, so case must match
					// exactly.
					if (string.Equals(tutorialStage.BindToLevel, Application.loadedLevelName))
					{
						this.tutorialForThisLevel.Add(tutorialStage);
					}
				}
			}
		}
	}

	public void UpdateWaveNumber(int newWaveNumber)
	{
		this.waveNumber = newWaveNumber;
	}

	public void TriggerWeaponModeTutorial()
	{
		// The weaponModeTutorial prefab must carry a SmartBombTutorial component. The fired flag
		// is only persisted on the next Save.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.weaponModeTutorial);
		gameObject.GetComponent<SmartBombTutorial>().Init();
		this.weaponModeTutorialFired = true;
	}

	/// <summary>
	/// True if any unfinished stage is bound to the given level name.
	/// </summary>
	public bool IsTutorialLevel(string levelName)
	{
		foreach (TutorialStage tutorialStage in this.tutorialStages)
		{
			if (tutorialStage != null && tutorialStage.BindToLevel == levelName && tutorialStage.State != TutorialStage.Phase.Done)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Resets all stages and flags, then saves, which also posts the cleared state to the server.
	/// SwitchClear does the same without saving.
	/// </summary>
	public void Clear()
	{
		foreach (TutorialStage tutorialStage in this.tutorialStages)
		{
			if (!(tutorialStage == null))
			{
				tutorialStage.Reset();
			}
		}
		this.weaponButtonTutorialFired = false;
		this.tutorialEffectFired = false;
		this.weaponModeTutorialFired = false;
		this.Save();
	}

	public void SwitchClear()
	{
		foreach (TutorialStage tutorialStage in this.tutorialStages)
		{
			if (!(tutorialStage == null))
			{
				tutorialStage.Reset();
			}
		}
		this.weaponButtonTutorialFired = false;
		this.tutorialEffectFired = false;
		this.weaponModeTutorialFired = false;
	}

	public void ForceTutorialSave()
	{
		this.Save();
	}

	/// <summary>
	/// Writes e.g.
	/// "Version|4|Timestamp|…|Stage|Intro|Completed|True|Index|0|…|WeaponTutorialFired|False|PickupTutorialFired|False|TutorialProgress|0|WeaponModeTutorialFired|False".
	/// A '|' inside a stage name would shift every following field when parsed.
	/// </summary>
	private void Save()
	{
		if (this.tutorialStages == null)
		{
			return;
		}
		int saveVersion = 4;
		string saveData = string.Concat(new object[]
		{
			"Version|",
			saveVersion,
			"|Timestamp|",
			DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)
		});
		// Counts list positions, including null entries, so each saved Index equals the stage's
		// position in tutorialStages.
		int stageIndex = 0;
		foreach (TutorialStage tutorialStage in this.tutorialStages)
		{
			if (!(tutorialStage == null))
			{
				saveData += string.Concat(new object[]
				{
					"|Stage|",
					tutorialStage.Name,
					"|Completed|",
					tutorialStage.State == TutorialStage.Phase.Done,
					"|Index|",
					stageIndex
				});
				stageIndex++;
			}
			else
			{
				stageIndex++;
			}
		}
		saveData = saveData + "|WeaponTutorialFired|" + this.weaponButtonTutorialFired;
		saveData = saveData + "|PickupTutorialFired|" + this.tutorialEffectFired;
		saveData = saveData + "|TutorialProgress|" + this.tutorialStage;
		saveData = saveData + "|WeaponModeTutorialFired|" + this.weaponModeTutorialFired;
		// The local copy is written and flushed before the network post begins, so a failed upload
		// does not lose progress on the device.
		PlayerPrefs.SetString(this.tutorialSaveDataKey, saveData);
		PlayerPrefs.Save();
		base.StartCoroutine(this.WaitSave(saveData));
	}

	private IEnumerator WaitSave(string data)
	{
		Hashtable headers = new Hashtable();
		headers.Add("Contend-Type", "application/x-www-form-urlencoded");
		// The key is an MD5 of player id, data, channel string and player id again, sent in the
		// body with the data it covers.
		string keys = this.muserid + data + this.ChannleType[this.channelcode] + this.muserid;
		keys = AndroidStaticMethod.MD5Encry(keys);
		string resultkey = string.Concat(new string[]
		{
			"{\"playerid\":\"",
			this.muserid,
			"\",",
			"\"data\":\"",
			data,
			"\",",
			"\"style\":\"TUTORIAL_MANAGE\",",
			"\"channel\":\"",
			this.ChannleType[this.channelcode],
			"\",",
			"\"key\":\"",
			keys,
			"\"}"
		});
		byte[] bs = Encoding.UTF8.GetBytes(resultkey);
		using (WWW www = new WWW(this.savelink, bs, headers))
		{
			yield return www;
			// Failures are only logged; there is no retry, and the next Save sends the full state
			// again.
			if (www.error != null)
			{
				UnityEngine.Debug.Log(www.error);
			}
		}
		yield break;
	}

	/// <summary>
	/// Load already ran up to its first yield inside Awake, so local data is applied before this
	/// point, and stopping it only ends its one-frame wait. Server data then overrides it through
	/// WaitLoad.
	/// </summary>
	public IEnumerator DoDownLoad()
	{
		base.StopCoroutine("Load");
		yield return base.StartCoroutine("WaitLoad");
		yield break;
	}

	private IEnumerator Load()
	{
		// A missing key returns an empty string, which LoadTrust treats as "no save yet".
		string loadStr = PlayerPrefs.GetString(this.tutorialSaveDataKey);
		this.LoadTrust(loadStr);
		yield return null;
		yield break;
	}

	private IEnumerator WaitLoad()
	{
		// Re-reads the player id and channel, since they may have been stored after Awake ran.
		this.muserid = PlayerPrefs.GetString("fightbackuserid");
		this.muserid = WWW.UnEscapeURL(this.muserid);
		this.channelcode = PlayerPrefs.GetInt("fightbackpackagename");
		WWWForm form = new WWWForm();
		form.AddField("playerid", this.muserid);
		form.AddField("channel", this.ChannleType[this.channelcode]);
		form.AddField("style", "TUTORIAL_MANAGE");
		WWW www = new WWW(this.loadlink, form);
		float startTime = Time.realtimeSinceStartup;
		for (;;)
		{
			// Waits at most 4 seconds of real time, unaffected by timeScale. On error or timeout
			// it exits silently and the local state stays as loaded.
			if (www.error != null || Time.realtimeSinceStartup - startTime > 4f)
			{
				break;
			}
			if (www.isDone && www.error == null)
			{
				this.ifSuccessDownLoadTutorial = true;
				JsonData jd = JsonMapper.ToObject(www.text);
				// The server's "data" field holds the same pipe-delimited string that Save
				// produces.
				string data = jd["data"].ToString();
				this.CheckLoadTrust(data);
				// These completion flags are only raised while the SplashScreen scene is loaded.
				if (Application.loadedLevelName == "SplashScreen")
				{
					if (AndroidCallBack.LogInSuccess01)
					{
						AndroidStaticMethod.FinshTutoriaMan = true;
					}
					if (AndroidCallBack.SwitchLogInSuccess01)
					{
						AndroidStaticMethod.SwitchFinshTutoriaMan = true;
					}
				}
				break;
			}
			yield return null;
		}
		yield break;
	}

	private void CheckLoadTrust(string loadStr)
	{
		// Calls through the delegate that Awake bound to LoadTrust.
		if (this.tutorialManagerdate != null)
		{
			this.tutorialManagerdate(loadStr);
		}
	}

	/// <summary>
	/// Token-walking parser: each key consumes itself plus its values, and unknown tokens advance
	/// by one. On a malformed value it returns, keeping whatever was applied before that point.
	/// </summary>
	private void LoadTrust(string loadStr)
	{
		// No save yet: Save writes and uploads the current default state instead.
		if (loadStr == string.Empty)
		{
			this.Save();
			return;
		}
		// Stays -1 until a Version token is read, so Stage entries before it use the older
		// four-token layout.
		int version = -1;
		string[] fields = loadStr.Split(new char[]
		{
			'|'
		});
		int fieldCount = fields.Length;
		int fieldIndex = 0;
		int stageIndex = 0;
		while (fieldIndex < fieldCount)
		{
			string fieldName = fields[fieldIndex];
			switch (fieldName)
			{
			case "Version":
				if (fieldIndex + 1 >= fieldCount || !int.TryParse(fields[fieldIndex + 1], out version))
				{
					return;
				}
				// An unexpected version is only logged, and parsing continues.
				if (version < 1 || version > 4)
				{
					NTExtensions.LogErrorTime("Version number mismatch expected 4 got " + version);
				}
				fieldIndex += 2;
				break;
			case "Timestamp":
				fieldIndex += 2;
				break;
			// Version 4 layout is Stage|name|Completed|bool|Index|n, six tokens; older saves omit
			// Index, and stages are numbered by order from 0. Example:
			// Stage|Intro|Completed|True|Index|2 completes tutorialStages[2].
			case "Stage":
			{
				bool completed;
				if (fieldIndex + 3 >= fieldCount || !bool.TryParse(fields[fieldIndex + 3], out completed))
				{
					return;
				}
				if (version == 4)
				{
					if (fieldIndex + 5 >= fieldCount || !int.TryParse(fields[fieldIndex + 5], out stageIndex))
					{
						return;
					}
				}
				// The index alone chooses the stage; the saved name is never compared. An
				// out-of-range index or a null entry is skipped.
				TutorialStage tutorialStage = (stageIndex >= 0 && stageIndex < this.tutorialStages.Count) ? this.tutorialStages[stageIndex] : null;
				if (tutorialStage != null)
				{
					if (completed)
					{
						tutorialStage.Complete();
					}
					else
					{
						tutorialStage.Reset();
					}
				}
				// Only matters for pre-4 saves; in version 4 the next Stage overwrites it from its
				// Index token.
				stageIndex++;
				fieldIndex += ((version != 4) ? 4 : 6);
				break;
			}
			case "WeaponTutorialFired":
			{
				bool weaponFired;
				if (fieldIndex + 1 >= fieldCount || !bool.TryParse(fields[fieldIndex + 1], out weaponFired))
				{
					return;
				}
				this.weaponButtonTutorialFired = weaponFired;
				fieldIndex += 2;
				break;
			}
			case "PickupTutorialFired":
			{
				bool pickupFired;
				if (fieldIndex + 1 >= fieldCount || !bool.TryParse(fields[fieldIndex + 1], out pickupFired))
				{
					return;
				}
				this.tutorialEffectFired = pickupFired;
				fieldIndex += 2;
				break;
			}
			// These keys are read and discarded, so old saves containing them still parse.
			case "TutorialProgress":
				fieldIndex += 2;
				break;
			case "CombatTutorialsActive":
				fieldIndex += 2;
				break;
			case "PunchTutorialFired":
				fieldIndex += 2;
				break;
			case "KickTutorialFired":
				fieldIndex += 2;
				break;
			case "WeaponModeTutorialFired":
			{
				bool weaponModeFired;
				if (fieldIndex + 1 >= fieldCount || !bool.TryParse(fields[fieldIndex + 1], out weaponModeFired))
				{
					return;
				}
				this.weaponModeTutorialFired = weaponModeFired;
				fieldIndex += 2;
				break;
			}
			default:
				fieldIndex++;
				break;
			}
		}
	}

	/// <summary>
	/// Order is part of the save format: reordering or inserting stages makes saved completion
	/// apply to different stages.
	/// </summary>
	public List<TutorialStage> tutorialStages = new List<TutorialStage>();

	/// <summary>
	/// Unfinished stages bound to the current scene, rebuilt by OnLevelWasLoaded.
	/// </summary>
	private List<TutorialStage> tutorialForThisLevel = new List<TutorialStage>();

	private string muserid;

	private TutorialManager.TutorialManagerDate tutorialManagerdate;

	private TutorialStage activeTutorialStage;

	/// <summary>
	/// Written to the save as TutorialProgress; loading skips that field.
	/// </summary>
	private int tutorialStage;

	/// <summary>
	/// PlayerPrefs key under which Save writes and Load reads the progress string.
	/// </summary>
	private string tutorialSaveDataKey = "TutorialState";

	public bool tutorialEffectFired;

	public bool weaponButtonTutorialFired;

	public bool weaponModeTutorialFired;

	public GameObject weaponModeTutorial;

	public TutorialManager.OnTutorialSwipeDel OnTutorialSwipe;

	public TutorialManager.OnTutorialTapDel OnTutorialTap;

	public TutorialManager.OnTutorialFinishDel OnTutorialFinish;

	public TutorialManager.OnTutorialHideDel OnTutorialHide;

	public TutorialManager.OnTutorialFinishDel OnTutorialBarricade;

	public TutorialManager.OnTutorialGunDel OnTutorialGun;

	public TutorialManager.OnTurialUnityAddSlowWeaponTime UnitySlowWeaponTime;

	public TutorialManager.OnTutorialUnityAddTower2Floor1Text unityShowT2F1Text;

	public TutorialManager.OnTutorialUnityAddGun unityAddGunTutorial;

	public TutorialManager.UnityAddMidKickTextShow UnityMidKickTextMethod;

	public TutorialManager.UnityAddMidKickTextShow HideUnityMidKickTextMethod;

	public TutorialManager.OnTutorialPickupDel OnTutorialPickup;

	public bool weaponModeTutorialActive;

	public TutorialManager.OnTutorialSwipeDel OnWeaponTutorialSwipe;

	public TutorialManager.OnTutorialTapDel OnWeaponTutorialTap;

	public TutorialManager.addDamageTutroialDelegate addDamageTutorialmethod;

	public TutorialManager.OnFinishedADDdmageTutorial FinishDamageTutorial;

	private int waveNumber;

	private PlayMakerFSM fsm;

	public GameObject MidGameObjectUnityPannel;

	private string savelink = "http://203.0.113.10/FightBack_server/Game_data_sl/md5_save.php";

	private string loadlink = "http://203.0.113.10/FightBack_server/Game_data_sl/load_main.php";

	/// <summary>
	/// Indexed by channelcode and sent as the channel in both upload and download requests.
	/// </summary>
	private string[] ChannleType = new string[]
	{
		"1001",
		"2002",
		"2003",
		"2004",
		"2005",
		"2006",
		"2007",
		"2001"
	};

	/// <summary>
	/// Replaced in Awake by the PlayerPrefs value.
	/// </summary>
	private int channelcode = 2;

	private bool firstloadtutorialManflag;

	private bool switchloadtutorialManflag;

	private static Dictionary<string, int> wv;

	/// <summary>
	/// Set true only when WaitLoad receives a response without error.
	/// </summary>
	public bool ifSuccessDownLoadTutorial;

	public bool ifsuccessdownloadtutorial2;

	public delegate void OnTutorialSwipeDel(int which);

	public delegate void OnTutorialTapDel(int which);

	public delegate void OnTutorialFinishDel();

	public delegate void OnTutorialHideDel();

	public delegate void OnTutorialBarricadeDel();

	public delegate void OnTutorialGunDel();

	public delegate void OnTurialUnityAddSlowWeaponTime();

	public delegate void OnTutorialUnityAddTower2Floor1Text();

	public delegate void OnTutorialUnityAddGun();

	public delegate void UnityAddMidKickTextShow();

	public delegate void HideUnityAddMidKickTextShow();

	public delegate void OnTutorialPickupDel();

	public delegate void addDamageTutroialDelegate();

	public delegate void OnFinishedADDdmageTutorial();

	private delegate void TutorialManagerDate(string data);
}
