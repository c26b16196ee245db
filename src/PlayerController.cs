using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The local player: turns taps and swipes into attacks on the nearest enemy of that side and
/// into evades, keeps the player's state (normal, overridden by a pickup, dead) and the damage
/// multipliers of the player's gear.
/// </summary>
public class PlayerController : MonoBehaviour, TapListener, SwipeListener
{
	public PlayerParameters Parameters;
	public InputCategory InputCategories;
	public float EvadeDuration = 0.4f;

	public static PlayerController LocalPlayer { get; private set; }
	private static event Action<PlayerController> LocalPlayerAdded;
	private static event Action<PlayerController> LocalPlayerRemoved;

	private List<PlayerState> m_OverrideStates = new List<PlayerState>();
	private DamageEvaluator m_DamageEvaluator = new DamageEvaluator();
	private float m_EvadeEnd = float.NegativeInfinity;
	private PlayerState m_EnteredState;

	public float DamageTakenMultiplier { get; private set; }
	public bool IsEvading { get { return Time.time < m_EvadeEnd; } }

	public PlayerState CurrentState
	{
		get
		{
			if (Parameters == null) return null;
			if (gameObject.GetOrCreateComponent<CombatHealth>().IsDead) return Parameters.DeadState;
			return m_OverrideStates.Count > 0 ? m_OverrideStates[m_OverrideStates.Count - 1] : Parameters.NormalState;
		}
	}

	/// <summary>
	/// added is called at once for a player already there, then for each new local player.
	/// </summary>
	public static void AddLocalPlayerListener(Action<PlayerController> added, Action<PlayerController> removed)
	{
		LocalPlayerAdded += added;
		LocalPlayerRemoved += removed;
		if (LocalPlayer != null && added != null)
		{
			added(LocalPlayer);
		}
	}

	public static void RemoveLocalPlayerListener(Action<PlayerController> added, Action<PlayerController> removed)
	{
		LocalPlayerAdded -= added;
		LocalPlayerRemoved -= removed;
	}

	void Awake()
	{
		DamageTakenMultiplier = 1f;
		gameObject.GetOrCreateComponent<CombatHealth>();
		LocalPlayer = this;
		if (LocalPlayerAdded != null)
		{
			LocalPlayerAdded(this);
		}
	}

	/// <summary>
	/// The level's player starts with the multipliers of the profile's gear and upgrades.
	/// </summary>
	void Start()
	{
		CustomisationPlayer profile = CustomisationPlayer.GetPersistentInstance();
		if (profile != null)
		{
			PlayerInitializationData data = new PlayerInitializationData();
			profile.FillPlayerInitializationData(data);
			Initialize(data);
		}
	}

	void OnEnable()
	{
		TapDetector.RegisterListener(this);
		SwipeDetector.RegisterListener(this);
	}

	void OnDisable()
	{
		TapDetector.UnRegisterListener(this);
		SwipeDetector.UnRegisterListener(this);
	}

	void Update()
	{
		PlayerState state = CurrentState;
		if (state != m_EnteredState)
		{
			m_EnteredState = state;
			if (state != null)
			{
				gameObject.GetOrCreateComponent<ActionController>().ScheduleGameObjectActions(state.EnterActions, gameObject);
			}
		}
	}

	void OnDestroy()
	{
		if (LocalPlayer == this)
		{
			LocalPlayer = null;
			if (LocalPlayerRemoved != null)
			{
				LocalPlayerRemoved(this);
			}
		}
	}

	public void Initialize(PlayerInitializationData data)
	{
		m_DamageEvaluator = new DamageEvaluator();
		if (InputCategories != null)
		{
			m_DamageEvaluator.AddToken(new ConditionalDamageToken(data.KickPowerMultiplier, InputCategory.TagCategory.Kick));
			m_DamageEvaluator.AddToken(new ConditionalDamageToken(data.PunchPowerMultiplier, InputCategory.TagCategory.Punch));
		}
		SetPlayerDamageTakenMultiplier(data);
	}

	public void SetPlayerDamageTakenMultiplier(PlayerInitializationData data)
	{
		DamageTakenMultiplier = data.DamageTakenMultiplier;
	}

	public bool IsInState(PlayerState state)
	{
		return state != null && CurrentState == state;
	}

	public void OverrideStates(IEnumerable<PlayerState> states)
	{
		m_OverrideStates = states != null ? states.Where(s => s != null).ToList() : new List<PlayerState>();
	}

	public void ClearOverridenStates()
	{
		m_OverrideStates.Clear();
	}

	public void Revive()
	{
		gameObject.GetOrCreateComponent<CombatHealth>().Revive();
	}

	/// <summary>
	/// While a tutorial stage waits for another input, a tap is reported to it as bad and does
	/// nothing; otherwise the tap goes out as a gameplay event (the tutorial's too) and attacks.
	/// </summary>
	public void OnTapDetected(Vector2 screenPosition)
	{
		Facing side = screenPosition.x < Screen.width * 0.5f ? Facing.Left : Facing.Right;
		TutorialManager tutorial = SingletonBehaviour<TutorialManager>.Instance;
		if (!tutorial.MatchesTapTutorial(side))
		{
			tutorial.RecieveBadTutorialTap(side);
			return;
		}
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Tap, (int)side, 0));
		Attack(side, AttackHeight.Mid);
	}

	public void OnSingleTapDetected(Vector2 screenPosition) { }
	public void OnDoubleTapDetected(Vector2 screenPosition) { }
	public void OnSwipeBegin(SwipeType type) { }

	/// <summary>
	/// As a tap: a swipe that the waiting tutorial stage doesn't want is reported to it as bad and
	/// does nothing; otherwise it goes out as a gameplay event, then evades (up, down) or attacks.
	/// </summary>
	public void OnSwipeEnd(SwipeType type)
	{
		TutorialManager tutorial = SingletonBehaviour<TutorialManager>.Instance;
		if (!tutorial.MatchesSwipeTutorial(type))
		{
			tutorial.RecieveBadTutorialSwipe(type);
			return;
		}
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Swipe, (int)type, 0));
		if (type == SwipeType.Up || type == SwipeType.Down)
		{
			Evade();
		}
		else
		{
			bool left = type == SwipeType.Left || type == SwipeType.UpLeft || type == SwipeType.DownLeft;
			Attack(left ? Facing.Left : Facing.Right, type == SwipeType.Left || type == SwipeType.Right ? AttackHeight.Mid : (type == SwipeType.UpLeft || type == SwipeType.UpRight ? AttackHeight.High : AttackHeight.Low));
		}
	}

	/// <summary>
	/// Attacks towards the side with an attack of the current state that fits the height and
	/// whether the player turns round, aimed at the nearest living enemy on that side within
	/// MaxTargetDistance (in smart-bomb mode the attack tags that enemy instead). Damage is the attack's, times the gear's and the buff's multipliers.
	/// </summary>
	public void Attack(Facing side, AttackHeight height)
	{
		PlayerState state = CurrentState;
		if (state == null || state.AttackSelector == null || IsEvading)
		{
			return;
		}
		GameObject target = FindTarget(side);
		WeaponSelectionMode weapon = GetComponent<WeaponSelectionMode>();
		if (weapon != null && weapon.Active)
		{
			weapon.TagEnemy(target);
			return;
		}
		CharacterFacing facing = gameObject.GetOrCreateComponent<CharacterFacing>();
		AttackDirection direction = facing.CurrentFacing == side ? AttackDirection.Forward : AttackDirection.Backward;
		AttackParameters parameters = state.AttackSelector.SelectAttack(new AttackSelectionContext(height, direction, gameObject, target)).FirstOrDefault();
		if (parameters == null)
		{
			return;
		}
		CombatAttack attack = new CombatAttack(parameters, gameObject, target);
		attack.AttackDirection = side;
		float multiplier = InputCategories != null ? m_DamageEvaluator.Evaluate(attack, InputCategories) : 1f;
		attack.Damage *= multiplier * gameObject.GetOrCreateComponent<BuffsComponent>().DamageMultiplier;
		gameObject.GetOrCreateComponent<CombatController>().RequestAttack(attack);
	}

	public void Evade()
	{
		if (IsEvading || gameObject.GetOrCreateComponent<CombatHealth>().IsDead)
		{
			return;
		}
		m_EvadeEnd = Time.time + EvadeDuration;
		EvadeController evade = GetComponent<EvadeController>();
		if (evade != null)
		{
			evade.OnEvadeStarted();
		}
	}

	private GameObject FindTarget(Facing side)
	{
		float maxDistance = Parameters != null ? Parameters.MaxTargetDistance : 2f;
		GameObject best = null;
		foreach (EnemyController enemy in FindObjectsOfType(typeof(EnemyController)))
		{
			float dx = enemy.transform.position.x - transform.position.x;
			CombatHealth health = enemy.GetComponent<CombatHealth>();
			if ((dx < 0f) != (side == Facing.Left) || Mathf.Abs(dx) > maxDistance || (health != null && health.IsDead))
			{
				continue;
			}
			if (best == null || Mathf.Abs(dx) < Mathf.Abs(best.transform.position.x - transform.position.x))
			{
				best = enemy.gameObject;
			}
		}
		return best;
	}
}
