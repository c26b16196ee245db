using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// An enemy: runs its AI behaviour each frame in its current state, holds the combat token the
/// AICoordinator gives it, picks its attacks, takes strikes (damage, interruption and reaction)
/// and is removed a while after it dies, dropping the pickup it carries.
/// </summary>
public class EnemyController : MonoBehaviour, StrikeReceiver
{
	public EnemyParameters EnemyParameters;
	public float DestroyDelay = 2f;
	// The enemy's data-driven states (intro, special moves ...), run beside its AI when set.
	public StateParameters InitialState;
	// What the enemy carries: dropped when it dies (a bonus bag holds what its loot row rolls).
	public PickupSetDef Pickup;

	public static event Action<EnemyController> EnemySpawned;
	public static event Action<EnemyController> EnemyDestroyed;
	public event Action AttackCompleted;

	[HideInInspector]
	public bool DisabledByCoordinator;

	private AIBehaviour m_Behaviour;
	private AICoordinator.CombatToken m_Token = AICoordinator.CombatToken.None;
	private EnemyStateTag m_StateTag;
	private float m_ProneDuration;
	private float m_ProneUntil = float.NegativeInfinity;
	private CombatHealth m_Health;
	private DortaRa.StateMachine m_StateMachine;
	private PickupSet_Runtime m_Pickup;
	private bool m_AttackCompleted;

	public MovementController MovementControl { get { return GetComponent<MovementController>(); } }
	public bool HasCombatToken { get { return m_Token != AICoordinator.CombatToken.None; } }
	public AICoordinator.CombatToken EnemyCombatToken { get { return m_Token; } }
	public Facing CharacterFacing { get { return gameObject.GetOrCreateComponent<CharacterFacing>().CurrentFacing; } }
	public bool IsRangedBehaviour { get { return m_Behaviour is AIBehaviour_RangedAttack; } }

	public EnemyState CurrentState
	{
		get
		{
			if (EnemyParameters == null || EnemyParameters.States == null) return null;
			EnemyParameters.TaggedEnemyState tagged = EnemyParameters.States.FirstOrDefault(s => s.State == m_StateTag);
			return tagged != null ? tagged.Parameters : null;
		}
	}

	void Awake()
	{
		m_Health = gameObject.GetOrCreateComponent<CombatHealth>();
		if (EnemyParameters != null)
		{
			m_Health.MaxHealth = EnemyParameters.MaxHealth * SingletonBehaviour<EnemyScaleUpManager>.Instance.CurrentScaleUp.healthMultiplier;
		}
		m_Health.Died += OnDied;
		gameObject.GetOrCreateComponent<CombatAttackComponent>().AttackFinished += OnAttackFinished;
		ResetState();
	}

	void Start()
	{
		AIBehaviourComponent behaviours = GetComponent<AIBehaviourComponent>();
		ChangeBehaviour(behaviours != null ? behaviours.GetInitialBehaviour() : new AIBehavior_None());
		if (InitialState != null)
		{
			EnemyControllerContext context = new EnemyControllerContext(gameObject, this);
			m_StateMachine = new DortaRa.StateMachine(new DortaRa.StateFactory(), new DortaRa.StateProcessFactory(context), context, InitialState);
			m_StateMachine.Start();
		}
		if (Pickup != null)
		{
			m_Pickup = Pickup.Create(gameObject);
			m_Pickup.PickupBy(gameObject);
		}
		SingletonBehaviour<AICoordinator>.Instance.RegisterEnemy(this);
		if (EnemySpawned != null)
		{
			EnemySpawned(this);
		}
	}

	void OnDestroy()
	{
		if (EnemyDestroyed != null)
		{
			EnemyDestroyed(this);
		}
		AICoordinator coordinator = FindObjectOfType(typeof(AICoordinator)) as AICoordinator;
		if (coordinator != null)
		{
			coordinator.UnregisterEnemy(this);
		}
		if (m_Behaviour != null)
		{
			m_Behaviour.OnEnemyDestroyed();
		}
		if (m_Pickup != null)
		{
			m_Pickup.Destroy();
		}
	}

	void Update()
	{
		if (m_Behaviour == null || m_Health.IsDead)
		{
			return;
		}
		if (PlayerController.LocalPlayer != null && !gameObject.GetOrCreateComponent<CombatAttackComponent>().IsAttacking())
		{
			gameObject.GetOrCreateComponent<CharacterFacing>().FaceTowards(PlayerController.LocalPlayer.transform.position.x);
		}
		m_Behaviour.Update(Time.deltaTime, CurrentState);
		if (m_AttackCompleted)
		{
			m_AttackCompleted = false;
			if (AttackCompleted != null)
			{
				AttackCompleted();
			}
		}
		if (m_StateMachine != null)
		{
			m_StateMachine.Update(Time.deltaTime);
		}
	}

	void LateUpdate()
	{
		if (m_Behaviour != null && !m_Health.IsDead)
		{
			m_Behaviour.LateUpdate(Time.deltaTime, CurrentState);
		}
	}

	public void ChangeBehaviour(AIBehaviour behaviour)
	{
		if (m_Behaviour != null)
		{
			m_Behaviour.OnExit();
		}
		m_Behaviour = behaviour;
		m_Behaviour.OnStart();
	}

	public void ResetState()
	{
		m_StateTag = EnemyParameters != null ? EnemyParameters.NormalStateTag : null;
	}

	/// <summary>
	/// One of the current state's attacks on the local player, at random; null when it has none.
	/// </summary>
	public AttackParameters SelectAttack()
	{
		EnemyState state = CurrentState;
		if (state == null || state.AttackSelector == null)
		{
			return null;
		}
		GameObject player = PlayerController.LocalPlayer != null ? PlayerController.LocalPlayer.gameObject : null;
		var attacks = state.AttackSelector.SelectAttack(new AttackSelectionContext(AttackHeight.Unknown, AttackDirection.Unknown, gameObject, player)).ToList();
		return attacks.Count > 0 ? attacks[UnityEngine.Random.Range(0, attacks.Count)] : null;
	}

	public void GiveCombatToken(AICoordinator.CombatToken token)
	{
		m_Token = token;
	}

	public void RemoveCombatToken()
	{
		m_Token = AICoordinator.CombatToken.None;
	}

	public bool CanAttack()
	{
		return !DisabledByCoordinator && !m_Health.IsDead && Time.time >= m_ProneUntil && m_Behaviour != null && m_Behaviour.CanAttack();
	}

	public void StartAttacking()
	{
		if (m_Behaviour != null) m_Behaviour.StartAttacking();
	}

	public void StopAttacking()
	{
		if (m_Behaviour != null) m_Behaviour.StopTryingToAttack();
	}

	public void SetRunSpeedMultiplier(float multiplier)
	{
		if (MovementControl != null) MovementControl.RunSpeedMultiplier = multiplier;
	}

	public void SetProneDuration(float duration)
	{
		m_ProneDuration = duration;
	}

	public void DebugKill()
	{
		m_Health.TakeDamage(m_Health.CurrentHealth);
	}

	// Only the pending Invoke of this name matters: AIBehaviour_Reference waits while it runs.
	private void DelayBetweenAttacks()
	{
	}

	public bool WillImpact(CombatContact contact)
	{
		return !m_Health.IsDead;
	}

	/// <summary>
	/// An uninterruptable enemy takes only DamageWhileUnInterruptable of the damage and carries on;
	/// any other stops its attack run, lies prone a while and plays its state's reaction.
	/// </summary>
	public void ReceiveStrike(CombatContact contact)
	{
		if (contact == null || !WillImpact(contact))
		{
			return;
		}
		contact.Impacted = true;
		StrikeReceiverParameters receiver = EnemyParameters != null ? EnemyParameters.StrikeReceiverParams : null;
		bool interrupt = receiver == null || !receiver.UnInterruptable;
		contact.CausedDeath = m_Health.TakeDamage(interrupt ? contact.Attack.Damage : contact.Attack.Damage * receiver.DamageWhileUnInterruptable);
		if (contact.CausedDeath || !interrupt)
		{
			return;
		}
		m_ProneUntil = Time.time + m_ProneDuration;
		if (m_Behaviour != null) m_Behaviour.Impacted();
		SingletonBehaviour<AICoordinator>.Instance.OnEnemyAttackInterrupted();
		EnemyState state = CurrentState;
		ReactionInterface reaction = state != null && state.ReactionSelector != null ? state.ReactionSelector.SelectReaction(contact) : null;
		if (reaction != null)
		{
			reaction.Play(contact);
		}
	}

	// The behaviour is told first; the completion (which may end a sequence's step) follows in the next
	// Update, once an attack run has ended its attack there and given back its token.
	private void OnAttackFinished(CombatAttack attack)
	{
		if (m_Behaviour != null && !m_Health.IsDead)
		{
			m_Behaviour.StopTryingToAttack();
		}
		m_AttackCompleted = true;
	}

	private void OnDied(CombatHealth health)
	{
		RemoveCombatToken();
		gameObject.GetOrCreateComponent<CombatAttackComponent>().CancelAttack();
		if (MovementControl != null) MovementControl.enabled = false;
		// The drop goes to the player at once: a bonus pays through the score and goes with this
		// enemy, a pickup the player keeps is no longer this enemy's.
		if (m_Pickup != null && m_Pickup.Discard() && PlayerController.LocalPlayer != null && m_Pickup.PickupBy(PlayerController.LocalPlayer.gameObject))
		{
			m_Pickup = null;
		}
		Destroy(gameObject, DestroyDelay);
	}
}
