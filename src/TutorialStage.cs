/*
 * Runs one tutorial stage as a state machine driven by gameplay events. RecieveEvent filters each
 * event by level, wave and player state. It starts the stage when startEvent arrives, then
 * advances Progress through successEvents as matching swipes, taps, attacks or other events come
 * in. Tick is polled to show messages and start slow motion or pause once the configured real-time
 * delays pass, and PauseTutorial shifts those deadlines by the paused interval. DoDisplay tells
 * TutorialManager which prompt to show and spawns an effect, while wrong swipes and taps are
 * counted for the analytics report.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialStage : ScriptableObject {
	
	/// <summary>
	/// Lifecycle of the stage: Inactive until startEvent arrives, Active while working through
	/// successEvents, Done once Progress reaches their count or Complete is called.
	/// </summary>
	public enum Phase
	{
		Inactive,	// Not displaying and not waiting for anything
		Active,		// Active and displaying. This doesn't actually mean the display is on however, as the tutorial can be paused
		Done,
	}

	/// <summary>
	/// Chooses what StartGameplayModifiers does to game time: Slow schedules a slow-motion request
	/// through NTChronomaticComponent, Pause sets Time.timeScale to 0.001, and None leaves time
	/// alone. None also makes a tap step use OnTutorialBarricade in DoDisplay.
	/// </summary>
	public enum SlowdownType
	{
		Pause, Slow, None
	}

    /// <summary>
    /// The first eight values are converted to and from SwipeType by integer cast, so matching
    /// relies on both enums sharing that numbering. AnyRight and AnyLeft are wildcards handled by
    /// CheckSwipeEvent, and the last value only affects which prompt DoDisplay requests.
    /// </summary>
    public enum TutorialSwipeType
    {
        Right,
        DownRight,
        Down,
        DownLeft,
        Left,
        UpLeft,
        Up,
        UpRight,
        AnyRight,
        AnyLeft,
        unityADDDOWN,
    };

    /// <summary>
    /// Converted from Facing by integer cast in CheckTapEvent, so Right and Left rely on Facing's
    /// numbering; Any accepts either facing.
    /// </summary>
    public enum TutorialTapFacing
    {
        Right,
        Left,
        Undecided,
        Unknown,
        Any
    }
	/// <summary>
	/// Excluded from Unity serialization, so the runtime phase is not stored in the asset; the
	/// constructor and Awake both start it at Inactive.
	/// </summary>
	[System.NonSerialized]
	public Phase State;
	/// <summary>
	/// Event type that moves an Inactive stage to Active in RecieveEvent.
	/// </summary>
	public GameplayEvent.Type startEvent;
	/// <summary>
	/// Ordered steps of the stage, indexed by Progress. Element 0 also decides which special
	/// tutorial kind this is (the Is...Tutorial checks) and supplies the slow-motion duration, so
	/// the list must not be empty.
	/// </summary>
	public List<TutorialSuccessEvent> successEvents;
	/// <summary>
	/// When non-empty, enemy-distance start events only start the stage if the enemy's
	/// EnemyParameters name equals this string (see IsTargetMatch).
	/// </summary>
	public string stringParamsToMatch;
	/// <summary>
	/// Only compared with zero in StartGameplayModifiers, where zero makes the slow motion last
	/// int.MaxValue instead of the first step's delay.
	/// </summary>
	public float Timeout = 5;
	public float DisableInputFor = 0.05f;
	/// <summary>
	/// Real-time seconds after the stage or step start before the first message and the modifiers
	/// begin; ShouldInputBeDisabled adds a further 1.8 seconds to it.
	/// </summary>
	public float DelayGameplayModifiersFor = 0.05f;
	/// <summary>
	/// -1 accepts every wave; any other value makes RecieveEvent ignore events from other waves.
	/// </summary>
	public int BindToWave = -1;
    /// <summary>
    /// An empty string accepts any level; otherwise events only count while the loaded level has
    /// exactly this name.
    /// </summary>
    public string BindToLevel;
	public SlowdownType slowdownType = SlowdownType.Slow;
    /// <summary>
    /// Real-time seconds ForceFinish waits before showing the next step's message; zero shows it
    /// immediately.
    /// </summary>
    public float NextDisplayDelay;

    /// <summary>
    /// Wrong-swipe counts per direction, indexed by the SwipeType value. Only values below 8 get a
    /// slot, while BadSwipesSum counts every wrong swipe. Allocated in StartTutorialStage.
    /// </summary>
    private int[] BadSwipesDirection;
    private int BadSwipesSum;

    /// <summary>
    /// Two slots indexed by the Facing value; BadTapsSum counts every wrong tap, including values
    /// without a slot.
    /// </summary>
    private int[] BadTapsDirection;
    private int BadTapsSum;
	
	/// <summary>
	/// Index of the current step in successEvents; it equals successEvents.Count once the stage is
	/// finished.
	/// </summary>
	public int Progress
	{
		get;
		private set;
	}
	
	public string Name
	{
		get;
		set;
	}
	
	/// <summary>
	/// Index of the next message, effect and audio clip. ShowNextMessage uses it and then
	/// increments it, so it runs one ahead of the message on screen.
	/// </summary>
	private int m_iCurrentMsg;
	public List<GameObject> effectsToSpawn;
    /// <summary>
    /// Effect instance spawned by DoDisplay and destroyed by CancelGameplayModifiers.
    /// </summary>
    GameObject currentSpawnedEvent;
	
	
	/// <summary>
	/// Where DoDisplay spawns the effect. Only left and right tap steps set it, so other steps
	/// reuse the last value.
	/// </summary>
	private Vector3 spawnPoint;
	
	/// <summary>
	/// Real time the stage or current step began; every delay check measures from here, and most
	/// also add pauseDuration.
	/// </summary>
	float timeTutorialStarted;
	
	bool tutorialStarted;
	/// <summary>
	/// Set when the stage starts; Tick clears it after showing the first message.
	/// </summary>
	bool timeDelayStarted;
	/// <summary>
	/// Set by ForceFinish when NextDisplayDelay is non-zero; Tick clears it once the delay has
	/// passed.
	/// </summary>
	bool nextStepDelayStarted;
	
	bool bPaused;
	float pauseStarted;
	/// <summary>
	/// Total paused time for the current step, added to the start time so pauses don't consume the
	/// delays; reset for each new step in ForceFinish.
	/// </summary>
	float pauseDuration;
	
	/// <summary>
	/// Slow-motion request currently scheduled. While it is non-null, StartGameplayModifiers will
	/// not schedule another.
	/// </summary>
	NTTimeDilationRequest Req;
	
	public TutorialStage()
	{
		Progress = 0;
		State = Phase.Inactive;
	}

	/// <summary>
	/// Fetched on the first RecieveEvent call and used to gate the weapon, upgrade and damage
	/// tutorials.
	/// </summary>
	private CustomisationPlayer player;
	
	/// <summary>
	/// Indexed by the message counter; messages beyond the array length play no sound.
	/// </summary>
	public AudioClip[] TutorialAudio;
    /// <summary>
    /// Weapon buttons whose colliders DoDisplay turns off while a weapon prompt shows; doUpdate
    /// turns them back on after the input delay.
    /// </summary>
    private GameObject buttonWeaponTime;
    private GameObject buttonWeapon;
	private void Awake ()
	{			
		State = Phase.Inactive;
	}
	
	/// <summary>
	/// Shows the prompt for the current step. It picks a TutorialManager call from the step's event
	/// type; for swipes, it also uses the first listed direction and the unityAddCompare string. It
	/// then spawns the effect numbered currentMsg if that index is inside effectsToSpawn. An object
	/// tagged Player must exist because its position is read unconditionally. ShowNextMessage
	/// passes m_iCurrentMsg and PauseTutorial passes m_iCurrentMsg-1 to redisplay.
	/// </summary>
	private void DoDisplay(int currentMsg)
	{
        Vector3 pos = new Vector3(0f, 0f, 0f);
        pos = GameObject.FindGameObjectWithTag("Player").transform.position;
        // Tap spawn points are offset from this shifted x: a player at x=10 gives 11 here, so a
        // left tap spawns at x=7 and a right tap at x=13, both at height 1 and one unit further in
        // z.
        pos.x += 1;
		
		Debug.Log("show display " );
		// Uses Progress rather than currentMsg, so the prompt always follows the current step.
		TutorialSuccessEvent successEvent = successEvents[Progress];
        if (successEvent != null)
        {
            switch (successEvent.eventType)
            {
                case GameplayEvent.Type.Swipe:
                    {
                        // Show the correct message for the tutorial
                        if (successEvent.swipeTypes != null && successEvent.swipeTypes.Count > 0)
                        {
                            // Only the first listed direction chooses the prompt; the
                            // unityAddCompare comparisons pick alternative prompt indices for
                            // particular steps.
                            switch (successEvent.swipeTypes[0])
                            {
                                case TutorialStage.TutorialSwipeType.Right:
                                    {
                                        if (string.Compare(successEvent.unityAddCompare, "Right_Baller") == 0)
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(13);
                                        }
                                        else
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(0);
                                        }
                                        break;
                                    }
                                case TutorialStage.TutorialSwipeType.DownRight:
                                    {
                                        if (string.Compare(successEvent.unityAddCompare, "lowkickTutorial01") == 0)
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(9);
                                        }
                                        else
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(4);
                                        }
                                        break;
                                    }
                                case TutorialStage.TutorialSwipeType.Down:
                                    {
                                        if (string.Compare(successEvent.unityAddCompare, "unityaddDownTurorial") == 0)
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(8);
                                        }
                                        else if (string.Compare(successEvent.unityAddCompare, "throwKnifeUpAvoid") == 0)
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(10);
                                        }
                                        else
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(1);
                                        }
                                        break;
                                    }
                                case TutorialStage.TutorialSwipeType.unityADDDOWN:
                                    {
                                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(8);
                                        break;
                                    }
                                case TutorialStage.TutorialSwipeType.DownLeft:
                                    {
                                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(7);
                                        break;
                                    }
                                case TutorialStage.TutorialSwipeType.Left:
                                    {
                                        if (string.Compare(successEvent.unityAddCompare, "Right_Baller") == 0)
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(14);
                                        }
                                        else SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(5);
                                        break;
                                    }
                                case TutorialStage.TutorialSwipeType.UpLeft:
                                    {
                                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(6);
                                        break;
                                    }
                                case TutorialStage.TutorialSwipeType.Up:
                                    {
                                        if (string.Compare(successEvent.unityAddCompare, "knifeJumpToContinue") == 0)
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(11);
                                        }
                                        else
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(2);
                                        }
                                        break;
                                    }
                                case TutorialStage.TutorialSwipeType.UpRight:
                                    {
                                        if (string.Compare(successEvent.unityAddCompare, "UnityBarrelTutorial") == 0)
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(12);
                                        }
                                        else
                                        {
                                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(3);
                                        }
                                        break;
                                     
                                    }
                                // Wildcard steps request every prompt for that side at once.
                                case TutorialStage.TutorialSwipeType.AnyRight:
                                    {
                                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(0);
                                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(3);
                                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(4);
                                        break;
                                    }
                                case TutorialStage.TutorialSwipeType.AnyLeft:
                                    {
                                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(5);
                                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(6);
                                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialSwipe(7);
                                        break;
                                    }
                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                        break;
                    }
                case GameplayEvent.Type.Tap:
                    {
                        // With no slowdown, a tap step uses the barricade prompt and leaves
                        // spawnPoint unchanged.
                        if (slowdownType == SlowdownType.None)
                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialBarricade();
                        else if (successEvent.facing == TutorialTapFacing.Left) // tap on the left
                        {
                            spawnPoint = new Vector3(pos.x - 4f, 1, pos.z + 1);
                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialTap(1);
                        }
                        else if (successEvent.facing == TutorialTapFacing.Right) // tap on the right
                        {
                            spawnPoint = new Vector3(pos.x + 2f, 1, pos.z + 1);
                            SingletonBehaviour<TutorialManager>.Instance.OnTutorialTap(0);
                        }
                        break;
                    }
                case GameplayEvent.Type.Pickup:
                    {
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialPickup();
                        break;
                    }
                case GameplayEvent.Type.GunModeStarted:
                    {
                        SingletonBehaviour<TutorialManager>.Instance.OnTutorialGun();
                        buttonWeapon = GameObject.Find("Button_USEWEAPON");
                        // The collider stays disabled until doUpdate re-enables it once
                        // ShouldInputBeDisabled turns true.
                        GameObject.Find("Button_USEWEAPON").GetComponent<BoxCollider>().enabled = false;
                        break;
                    }
                case GameplayEvent.Type.unityTutorialSlowDownWeaponTime:
                    {
                        SingletonBehaviour<TutorialManager>.Instance.UnitySlowWeaponTime();
                        buttonWeaponTime = GameObject.Find("Button_weaponTimes");
                        if (buttonWeaponTime!=null)
                        {
                            buttonWeaponTime.GetComponent<BoxCollider>().enabled = false;
                        }
                        // Sets the player's ifCompleteTutorialSlowWeaponTime flag as soon as this
                        // prompt is shown.
                        player.ifCompleteTutorialSlowWeaponTime = true;
                        break;
                    }
                case GameplayEvent.Type.AddGunTutorial:
                    {
                        SingletonBehaviour<TutorialManager>.Instance.unityAddGunTutorial();
                        GameObject.Find("Button_USEWEAPON").GetComponent<BoxCollider>().enabled = false;
                        break; 
                    }
                case GameplayEvent.Type.UnityTutorialTower2Floor1TextShow:
                    {
                        SingletonBehaviour<TutorialManager>.Instance.unityShowT2F1Text();
                        break;
                    }
                 
                case GameplayEvent.Type.unityAdd_BarrelTutorialTextShow:
                    {
                        SingletonBehaviour<TutorialManager>.Instance.UnityMidKickTextMethod();
                        break;
                    }
                case GameplayEvent.Type.unityaddTower2Floor1addDamageShow:
                    {
                        SingletonBehaviour<TutorialManager>.Instance.addDamageTutorialmethod();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        // Effects are matched by message index, not Progress. Out-of-range indices spawn nothing,
        // including -1 when PauseTutorial resumes before any message was shown.
        if(currentMsg >= 0 && currentMsg<effectsToSpawn.Count)
        {
            currentSpawnedEvent = (GameObject)Instantiate(effectsToSpawn[currentMsg], spawnPoint, effectsToSpawn[currentMsg].transform.rotation);
        }
	}

    /// <summary>
    /// Displays the message at the counter, plays its clip if the array has one, then advances the
    /// counter.
    /// </summary>
    private void ShowNextMessage()
    {
        DoDisplay(m_iCurrentMsg);
        if (m_iCurrentMsg < TutorialAudio.Length)
        {
            NGUITools.PlaySound(TutorialAudio[m_iCurrentMsg]);
        }
        m_iCurrentMsg++;
    }
	
	/// <summary>
	/// Prepares a fresh run: it creates the bad-input arrays, zeroes the counters and message
	/// index, and stamps the start time.
	/// </summary>
	private void StartTutorialStage()
	{
        BadSwipesDirection = new int[8];
        BadSwipesSum = 0;
        BadTapsDirection = new int[2];
        BadTapsSum = 0;
        State = Phase.Active;
		m_iCurrentMsg = 0;
		Progress = 0;
		SetStartTime();
	}
	
	private void SetStartTime()
	{
		timeTutorialStarted = Time.realtimeSinceStartup;
	}

    /// <summary>
    /// Counts a wrong swipe for analytics. It needs StartTutorialStage to have created the array
    /// first; values beyond the eight directional slots only add to the total.
    /// </summary>
    public void RecieveBadSwipe(SwipeType swipeDirection)
    {
        if ((int)swipeDirection < BadSwipesDirection.Length)
            BadSwipesDirection[(int)swipeDirection]++;

        BadSwipesSum++;
    }

    /// <summary>
    /// Tap counterpart of RecieveBadSwipe, with two directional slots.
    /// </summary>
    public void RecieveBadTap(Facing tapDirection)
    {
        if ((int)tapDirection < BadTapsDirection.Length)
            BadTapsDirection[(int)tapDirection]++;

        BadTapsSum++;
    }
	
	/// <summary>
	/// Main entry for gameplay events; it returns the phase after handling the event. Events from
	/// another level or wave return Inactive without touching State. So does an Inactive
	/// special-kind tutorial whose player conditions fail. When Inactive, a matching startEvent
	/// starts the stage, or completes it outright during weapon selection or a cinematic. When
	/// Active, an event matching the current step's type and details advances Progress through
	/// ForceFinish.
	/// </summary>
	public Phase RecieveEvent(GameplayEvent cEvent, int waveNumber)
	{
        if(Application.loadedLevelName != BindToLevel && BindToLevel != string.Empty)
            return Phase.Inactive;
		
		if( BindToWave != -1 && waveNumber != BindToWave )
			return Phase.Inactive;

        if (player == null)
            player = CustomisationPlayer.GetPersistentInstance();

        // Gun tutorials only start with the equipped weapon ready: zero cooldown left, a weapon
        // equipped and ammo available.
        if(IsWeaponTutorial() && State == Phase.Inactive)
        {
            if (player.EquippedWeaponCooldownLeft != 0 || !player.HasEquippedWeapon() || !player.HasEquippedWeaponAmmo())
            {
                return Phase.Inactive;
            }
       }
        // The weapon-time tutorial needs the reverse: a cooldown still running, a non-zero
        // getsetTimesaAddWeaponTime, a weapon equipped and ammo.
        if (IsUnityAddSlowDownWeaponTime() && State == Phase.Inactive)
        {
            if (player.EquippedWeaponCooldownLeft == 0 || player.getsetTimesaAddWeaponTime==0 || !player.HasEquippedWeapon() || !player.HasEquippedWeaponAmmo())
            {
                return Phase.Inactive;
            }
        }
        // This text tutorial only starts while the player has the temporary punch/kick upgrade.
        if (IsTower2floor1textTutorial() && State == Phase.Inactive)
        {
            if (!player.HasTemporaryPunchKickUpgrade())
            {
                return Phase.Inactive;
            }
        }

        // The damage tutorial needs a positive getsetTimesaAddDamage count.
        if (IsAddDamageTutorial() && State == Phase.Inactive)
        {
            if (player.getsetTimesaAddDamage <= 0)
            {
                return Phase.Inactive;
            }

        }
        switch(State)
        {
            case Phase.Inactive:
                {
                    if (cEvent.type == startEvent)
                    {
                        // During weapon selection or a cinematic, the stage is marked complete
                        // instead of being shown.
                        if (IsWeaponSelectionMode())
                        {
                            Complete();
                            return Phase.Done;
                        }
                        // Test to see if we need to match an enemy
                        if (!IsTargetMatch(cEvent))
                        {
                            return Phase.Inactive;
                        }

                        // Second cooldown check at start time, using IsEquippedWeaponOnCooldown.
                        if (IsUnityAddSlowDownWeaponTime() && player.IsEquippedWeaponOnCooldown==false)
                        {
                            return Phase.Inactive;
                        }

                        StartTutorialStage();
                        // Defers the first message to Tick, which waits DelayGameplayModifiersFor
                        // after the start time just stamped.
                        timeDelayStarted = true;
                    }
                    break;
                }
                case Phase.Active:
                {
                    // Nothing more to match once every step is done.
                    if (Progress >= successEvents.Count) { break; }
                    TutorialSuccessEvent successEvent = successEvents[Progress];
                    if (successEvent.eventType == cEvent.type)
                    {
                        // Starts true so that event types with no detail check pass on type alone.
                        // Each check that applies clears it and sets it again only on a match. If
                        // more than one check applies, the last one decides.
                        bool swipeOrTapFound = true;

                        // Do checks for different types - attack, swipe or tap
                        CheckAttackEvent(cEvent, successEvent, ref swipeOrTapFound);
                        CheckSwipeEvent(cEvent, successEvent, ref swipeOrTapFound);
						CheckTapEvent(cEvent, successEvent, ref swipeOrTapFound);
                        // These two step types always succeed once the event type matches.
                        if (successEvent.eventType == GameplayEvent.Type.unityTutorialSlowDownWeaponTime || successEvent.eventType == GameplayEvent.Type.unityaddTower2Floor1addDamageShow)
                        {
                            swipeOrTapFound = true;
                        }
                        if (swipeOrTapFound)
                        {
                            ForceFinish();
                        }
                    }
                    break;
                }
            case Phase.Done:
                {
                    break;
                }
		}
		return State;
	}
	
	/// <summary>
	/// Advances to the next step. It first cancels slow motion or pause, removes the spawned effect
	/// and hides the prompt through OnTutorialFinish. At the end of the list it marks the stage
	/// Done. Otherwise it restarts step timing and shows the next message now, or leaves it to Tick
	/// after NextDisplayDelay. With 3 steps, Progress going from 2 to 3 ends the stage.
	/// </summary>
	private void ForceFinish()
	{
		Progress++;
		
		if( Progress >= successEvents.Count)
		{
			State = Phase.Done;
			
            CancelGameplayModifiers();
			SingletonBehaviour<TutorialManager>.Instance.OnTutorialFinish();
		}
		else
		{
            CancelGameplayModifiers();
			SingletonBehaviour<TutorialManager>.Instance.OnTutorialFinish();

			pauseDuration = 0;
			SetStartTime();
			if(NextDisplayDelay == 0)
			{
				StartGameplayModifiers();
				ShowNextMessage();
			}
			else
			{
				nextStepDelayStarted = true;
			}
		}
	}
	
	/// <summary>
	/// Reports when AnalyticsSubmitter.StartTutorialActive is set. It sends the time since the step
	/// started, the wrong tap and swipe totals and the timeout flag. Swipe steps also report
	/// per-direction counts for the seven directions other than the expected one.
	/// </summary>
	private void SendTutorialCompleteAnalytics(TutorialSuccessEvent successEvent, bool bTimedOut)
	{
		if(AnalyticsSubmitter.StartTutorialActive)
        {
			float timeTaken = Time.realtimeSinceStartup - timeTutorialStarted;
			
			if(successEvent.eventType == GameplayEvent.Type.Swipe)
			{
                AnalyticsSubmitter.Instance.Submit(new TutorialSwipeActionAnalyticsEvent(
                    new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                    new AnalyticsAttributes.TimeTaken(System.TimeSpan.FromSeconds(timeTaken)),
                    new AnalyticsAttributes.NumIncorrectTaps(BadTapsSum, TutorialTapFacing.Any),
                    new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesSum, TutorialSwipeType.AnyLeft),
                    new AnalyticsAttributes.TimedOut(bTimedOut)
                    ));


                if (successEvent.swipeTypes != null && successEvent.swipeTypes.Count > 0)
                {
                    TutorialSwipeType type = successEvent.swipeTypes[0];

                    // idx is the expected direction; AnyRight maps to Right (0) and AnyLeft to
                    // Left (4), so the excluded slot is always a real direction.
                    int idx = (int)type;
                    if (type == TutorialSwipeType.AnyRight)
                        idx = 0;
                    else if (type == TutorialSwipeType.AnyLeft)
                        idx = 4;

                    // GetSwipeIndex(0..6, idx) lists the eight directions while skipping idx; for
                    // an expected Down (2) it yields 0, 1, 3, 4, 5, 6, 7.
                    AnalyticsSubmitter.Instance.Submit(new TutorialSwipeActionAnalyticsEventAny(type.ToString(),
                        new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
                        new AnalyticsAttributes.TimeTaken(System.TimeSpan.FromSeconds(timeTaken)),
                        new AnalyticsAttributes.NumIncorrectTaps(BadTapsSum, TutorialTapFacing.Any),
                        new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(0, idx)], (TutorialSwipeType)GetSwipeIndex(0, idx)),
                        new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(1, idx)], (TutorialSwipeType)GetSwipeIndex(1, idx)),
                        new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(2, idx)], (TutorialSwipeType)GetSwipeIndex(2, idx)),
                        new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(3, idx)], (TutorialSwipeType)GetSwipeIndex(3, idx)),
                        new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(4, idx)], (TutorialSwipeType)GetSwipeIndex(4, idx)),
                        new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(5, idx)], (TutorialSwipeType)GetSwipeIndex(5, idx)),
                        new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesDirection[GetSwipeIndex(6, idx)], (TutorialSwipeType)GetSwipeIndex(6, idx)),
                        new AnalyticsAttributes.TimedOut(bTimedOut)
                        ));
                }
			}
			else if(successEvent.eventType == GameplayEvent.Type.Tap || successEvent.eventType == GameplayEvent.Type.Pickup || successEvent.eventType == GameplayEvent.Type.GunModeStarted)
			{
				AnalyticsSubmitter.Instance.Submit(new TutorialTapActionAnalyticsEvent(
				new AnalyticsAttributes.SessionID(AnalyticsSubmitter.SessionID),
				new AnalyticsAttributes.TimeTaken(System.TimeSpan.FromSeconds(timeTaken)),
				new AnalyticsAttributes.NumIncorrectTaps(BadTapsSum, TutorialTapFacing.Any),
				new AnalyticsAttributes.NumIncorrectSwipes(BadSwipesSum, TutorialSwipeType.AnyLeft),
				new AnalyticsAttributes.TimedOut(bTimedOut)
				));
			}
            
			AnalyticsSubmitter.Instance.CheckTutorialComplete();
		}
	}

    /// <summary>
    /// Maps a position among seven onto the eight directions, skipping validIndex by shifting
    /// positions at or above it up by one. With validIndex 2: 0→0, 1→1, 2→3, 6→7.
    /// </summary>
    private int GetSwipeIndex(int inIndex, int validIndex)
    {
        return validIndex <= inIndex ? inIndex + 1 : inIndex;
    }

	/// <summary>
	/// Applies only to Attack events, whose additionalInfo must be a CombatContextInterface. It
	/// succeeds if any tag in the step's eventTags appears in the attack's TagsNew; an empty
	/// eventTags list leaves it failed.
	/// </summary>
	private void CheckAttackEvent(GameplayEvent cEvent, TutorialSuccessEvent sEvent, ref bool found)
   {
	    if(cEvent.type == GameplayEvent.Type.Attack)
        {
			found = false;
			CombatAttack Attack = (cEvent.additionalInfo as CombatContextInterface).Attack;

			foreach(AttackTag sTag in sEvent.eventTags)
            {
				foreach(AttackTag ourTag in Attack.AttackParameters.TagsNew)
				{
					if(ourTag == sTag)
					{
						found = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Applies only when the step lists swipe directions; additionalInfo carries the swipe value
	/// unboxed as int. It succeeds if any listed direction matches, with AnyRight and AnyLeft
	/// covering the straight and both diagonal directions on that side.
	/// </summary>
	private void CheckSwipeEvent(GameplayEvent cEvent, TutorialSuccessEvent sEvent, ref bool found)
    {
		if(sEvent.swipeTypes != null && sEvent.swipeTypes.Count != 0)
        {
			found = false;
            SwipeType rawSwipeType = (SwipeType)(int)cEvent.additionalInfo;
            TutorialSwipeType type = (TutorialSwipeType)rawSwipeType;
			
			for(int i = 0; i < sEvent.swipeTypes.Count; ++i)
            {
                TutorialSwipeType sType = sEvent.swipeTypes[i];

                if (sType == TutorialSwipeType.AnyRight)
                {
                    if (type == TutorialSwipeType.Right || type == TutorialSwipeType.DownRight || type == TutorialSwipeType.UpRight)
                    {
                        found = true;
                    }
                }
                else if (sType == TutorialSwipeType.AnyLeft)
                {
                    if (type == TutorialSwipeType.Left || type == TutorialSwipeType.DownLeft || type == TutorialSwipeType.UpLeft)
                    {
                        found = true;
                    }
                }
                else
                {
                    if (type == sType)
                        found = true;
                }
			}
		}
		
		
	}
	
	/// <summary>
	/// Reports whether a given swipe would satisfy the current step, without changing any state. It
	/// returns false when the step lists no directions, and needs Progress below
	/// successEvents.Count.
	/// </summary>
	public bool CheckSwipeEvent( SwipeType swipe )
	{
		TutorialSuccessEvent sEvent = successEvents[Progress];
		TutorialSwipeType type = (TutorialSwipeType)swipe;

		if (sEvent.swipeTypes != null && sEvent.swipeTypes.Count != 0)
		{
			foreach (TutorialSwipeType sType in sEvent.swipeTypes)
			{
				if (sType == TutorialSwipeType.AnyRight)
				{
					if (type == TutorialSwipeType.Right || type == TutorialSwipeType.DownRight || type == TutorialSwipeType.UpRight)
					{
						return true;
					}
				}
				else if (sType == TutorialSwipeType.AnyLeft)
				{
					if (type == TutorialSwipeType.Left || type == TutorialSwipeType.DownLeft || type == TutorialSwipeType.UpLeft)
					{
						return true;
					}
				}
				else
				{
					if (type == sType)
						return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Applies only to Tap steps; additionalInfo carries a Facing value unboxed as int, and a step
	/// facing of Any accepts both sides.
	/// </summary>
	private void CheckTapEvent(GameplayEvent cEvent, TutorialSuccessEvent sEvent, ref bool found)
    {
		if(sEvent.eventType == GameplayEvent.Type.Tap)
        {
			found = false;
            Facing rawSwipeType = (Facing)(int)cEvent.additionalInfo;
            TutorialTapFacing type = (TutorialTapFacing)rawSwipeType;

			if((type == sEvent.facing)||(sEvent.facing == TutorialTapFacing.Any))
            {
				found = true;
			}
		}
	}
	
	/// <summary>
	/// Reports whether a tap with this facing would satisfy the current step, without changing
	/// state; non-Tap steps always give false.
	/// </summary>
	public bool CheckTapEvent( Facing facing )
	{
		TutorialSuccessEvent sEvent = successEvents[Progress];

        TutorialTapFacing type = (TutorialTapFacing)facing;
        if (sEvent.eventType == GameplayEvent.Type.Tap)
        {
            if ((type == sEvent.facing) || (sEvent.facing == TutorialTapFacing.Any))
            {
                return true;
            }
        }
		
		return false;
	}
	
	/// <summary>
	/// True when the Player object has an active WeaponSelectionMode or a cinematic is running;
	/// without that component, the cinematic is not checked.
	/// </summary>
	private bool IsWeaponSelectionMode()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(player != null && player.GetComponent<WeaponSelectionMode>() != null)
        {
			if( player.GetComponent<WeaponSelectionMode>().Active || Singleton<CinematicMode>.Instance.IsActive )
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Only enemy-distance events are filtered, and only when stringParamsToMatch is set;
	/// additionalInfo must then be the enemy GameObject. An enemy without an EnemyController
	/// passes.
	/// </summary>
	private bool IsTargetMatch(GameplayEvent cEvent)
	{
		if( cEvent.type == GameplayEvent.Type.EnemyInDistance ||
			cEvent.type == GameplayEvent.Type.EnemyInDistanceLeft ||
			cEvent.type == GameplayEvent.Type.EnemyInKickDistance ||
			cEvent.type == GameplayEvent.Type.EnemyInKickDistanceLeft ||
			cEvent.type == GameplayEvent.Type.EnemyInPunchDistance ||
			cEvent.type == GameplayEvent.Type.EnemyInPunchDistanceLeft )
		{
			if( stringParamsToMatch != null && stringParamsToMatch != "" )
			{
				GameObject obj = (GameObject)cEvent.additionalInfo;
				
				EnemyController ec = obj.GetComponent<EnemyController>();
				if( ec != null && ec.EnemyParameters.name != stringParamsToMatch )
				{
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Slow mode schedules one slow-motion request, passing 0.05 and a duration, and creates a
	/// _NTChrono object if no NTChronomaticComponent exists. Pause mode sets Time.timeScale to
	/// 0.001 instead.
	/// </summary>
	private void StartGameplayModifiers()
	{
		if(slowdownType == SlowdownType.Slow && Req == null )
		{
			NTChronomaticComponent Chrono = (NTChronomaticComponent)GameObject.FindObjectOfType(typeof(NTChronomaticComponent));
			if( Chrono == null )
			{
				GameObject newObj = new GameObject("_NTChrono");
				Chrono = newObj.AddComponent<NTChronomaticComponent>(  );
			}
			
			// The duration comes from the first step's delay for every step, not from the current
			// step.
			float fDuration = Timeout == 0 ? int.MaxValue : successEvents[0].delay;
			
			// Create a slow motion
			Req = Chrono.ScheduleSloMoDuration( 0.05f, fDuration, null );
		}
		else if( slowdownType == SlowdownType.Pause )
		{
			Time.timeScale = 0.001f;
		}
	}
	
	/// <summary>
	/// Undoes StartGameplayModifiers: it cancels any slow-motion request, sets Time.timeScale back
	/// to 1 whatever the mode, and destroys the spawned effect.
	/// </summary>
	public void CancelGameplayModifiers()
	{
		if(slowdownType == SlowdownType.Slow && Req != null )
		{
			NTChronomaticComponent Chrono = (NTChronomaticComponent)GameObject.FindObjectOfType(typeof(NTChronomaticComponent));
			Chrono.CancelSloMoRequest( Req );
			Req = null;
		}
		else if( slowdownType == SlowdownType.Pause )
		{
			Time.timeScale = 1;
		}
		Time.timeScale = 1;
        if(currentSpawnedEvent!=null)
        Destroy(currentSpawnedEvent);
	}
	
	/// <summary>
	/// Returns the stage to Inactive for reuse; the counters and message index are reset on the
	/// next StartTutorialStage.
	/// </summary>
	public void Reset()
	{
		State = Phase.Inactive;
		
		pauseStarted = 0;
		pauseDuration = 0;
		Progress = 0;
	}
	
	/// <summary>
	/// Marks the stage finished without running its steps; setting Progress to the count keeps the
	/// Active branch from matching anything.
	/// </summary>
	public void Complete()
	{
		State = Phase.Done;
		Progress = successEvents.Count;
	}
	
	/// <summary>
	/// Pausing records the pause start, cancels slow motion and hides the prompt. Resuming adds the
	/// paused interval to pauseDuration, so a pause from 10 s to 13 s moves every deadline 3 s
	/// later. It then sets input disabling from the new timing, restarts modifiers if their delay
	/// has passed, and redisplays the last shown message.
	/// </summary>
	public void PauseTutorial( bool bPausing )
	{
		if(bPausing)
		{
			bPaused = true;
			
			
			pauseStarted = Time.realtimeSinceStartup;
			
			if( slowdownType == SlowdownType.Slow && Req != null )
			{
				NTChronomaticComponent Chrono = (NTChronomaticComponent)GameObject.FindObjectOfType(typeof(NTChronomaticComponent));
				Chrono.CancelSloMoRequest( Req );
				Req = null;
			}
			
			SingletonBehaviour<TutorialManager>.Instance.OnTutorialHide();
		}
		else
		{
			bPaused = false;
			pauseDuration += Time.realtimeSinceStartup - pauseStarted;

			if(ShouldInputBeDisabled())
			{
				SingletonBehaviour<InputFacade>.Instance.InputDisabled = true;
			}
			else
			{
				SingletonBehaviour<InputFacade>.Instance.InputDisabled = false;
			}

			if(ShouldGameplayModifiersBeStarted())
			{
				StartGameplayModifiers();
			}
			
			// Pause hides the UI so re-show it here when we return
			DoDisplay(m_iCurrentMsg-1);
		}
	}
	
	
	/// <summary>
	/// Step start shifted by the time spent paused: a start at 100 s with 3 s paused gives 103 s.
	/// </summary>
	private float GetTutorialTime()
	{
		return timeTutorialStarted + pauseDuration;
	}

    /// <summary>
    /// Acts only once ShouldInputBeDisabled is true. It stops game time, shows the manager's mid
    /// panel, and re-enables the weapon button colliders that DoDisplay turned off for gun and
    /// weapon-time steps.
    /// </summary>
    public void doUpdate()
    {
        if (currentSpawnedEvent != null && !ShouldInputBeDisabled())
        {
        }
        else if (ShouldInputBeDisabled())
        {
            Time.timeScale = 0;
            if (SingletonBehaviour<TutorialManager>.Instance.MidGameObjectUnityPannel != null)
            {
                SingletonBehaviour<TutorialManager>.Instance.MidGameObjectUnityPannel.SetActive(true);
            }
            // Progress must still be below successEvents.Count here.
            TutorialSuccessEvent sEvent = successEvents[Progress];
            if (sEvent.eventType == GameplayEvent.Type.AddGunTutorial || sEvent.eventType == GameplayEvent.Type.GunModeStarted)
            {
                if (GameObject.Find("Button_USEWEAPON") != null)
                {
                    GameObject.Find("Button_USEWEAPON").GetComponent<BoxCollider>().enabled = true;
                }
            }
            if (sEvent.eventType == GameplayEvent.Type.unityTutorialSlowDownWeaponTime)
            {
                if(buttonWeaponTime!=null)
                buttonWeaponTime.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }
	/// <summary>
	/// Polled while the stage runs and skipped while paused. It fires the delayed next-step message
	/// once NextDisplayDelay has passed, measured from timeTutorialStarted without pause time. It
	/// also fires the first message once DelayGameplayModifiersFor has passed since the start.
	/// </summary>
	public void Tick()
	{
        if (bPaused)
		{
			return;
		}
		
		if(nextStepDelayStarted && (Time.realtimeSinceStartup - timeTutorialStarted) > NextDisplayDelay)
		{
            StartGameplayModifiers();
			ShowNextMessage();
			nextStepDelayStarted = false;
		}
		
		if(ShouldGameplayModifiersBeStarted() && timeDelayStarted)
		{
			timeDelayStarted = false;
			// For the first message the prompt is shown before the modifiers start; for later
			// steps the order is reversed.
			ShowNextMessage();
			StartGameplayModifiers();
		}
    }

    /// <summary>
    /// True once real time passes the pause-adjusted start plus DelayGameplayModifiersFor.
    /// </summary>
    private bool ShouldGameplayModifiersBeStarted()
	{
		return Time.realtimeSinceStartup > GetTutorialTime() + DelayGameplayModifiersFor;
    }
    public bool ShouldInputBeDisabled()
	{
        // With a start at 100 s, no pause and the default 0.05 s delay, this turns true after
        // 101.85 s.
        return Time.realtimeSinceStartup > (GetTutorialTime() + 1.8f + DelayGameplayModifiersFor);
    }
    /// <summary>
    /// The tutorial kind is decided only by the first step's event type; the four Is... checks need
    /// a non-empty successEvents.
    /// </summary>
    public bool IsWeaponTutorial()
    {
        TutorialSuccessEvent sEvent = successEvents[0];
        if (sEvent.eventType == GameplayEvent.Type.GunModeStarted || sEvent.eventType == GameplayEvent.Type.AddGunTutorial)
        {
            return true;
        }
        return false;
    }
    public bool IsUnityAddSlowDownWeaponTime()
    {
        TutorialSuccessEvent sEvent = successEvents[0];
        if (sEvent.eventType == GameplayEvent.Type.unityTutorialSlowDownWeaponTime)
        {
            return true;
        }
        return false;
    }
    public bool IsTower2floor1textTutorial()
    {
        TutorialSuccessEvent sEvent = successEvents[0];
        if (sEvent.eventType == GameplayEvent.Type.UnityTutorialTower2Floor1TextShow )
        {
            return true;
        }
        return false;
    }

    public bool IsAddDamageTutorial()
    {
        TutorialSuccessEvent sEvent = successEvents[0];
        if (sEvent.eventType == GameplayEvent.Type.unityaddTower2Floor1addDamageShow )
        {
            return true;
        }
        return false;
    }




}
