using System;
using UnityEngine;

/// <summary>
/// Carries out a character's current attack: turns to the target, plays the animation, schedules
/// the strikes and the attack's actions, and finishes once the animation and every strike are
/// over (or when cancelled). An attack on a character that can evade gives it a skill-evade window.
/// </summary>
public class CombatAttackComponent : MonoBehaviour
{
	public event Action<CombatAttack> AttackFinished;

	public CombatAttack CurrentAttack { get; private set; }

	private float m_StartTime;
	private float m_EndTime;
	private SkillEvade m_SkillEvade;
	private int m_WindowStep;

	public bool IsAttacking()
	{
		return CurrentAttack != null;
	}

	public float TimeInAttack { get { return Time.time - m_StartTime; } }

	public void StartAttack(CombatAttack attack)
	{
		CancelAttack();
		// An enemy hits as much harder as the enemy scale-up says (endless mode raises it).
		if (GetComponent<EnemyController>() != null)
		{
			attack.Damage *= SingletonBehaviour<EnemyScaleUpManager>.Instance.CurrentScaleUp.damageMultiplier;
		}
		CurrentAttack = attack;
		AttackParameters parameters = attack.AttackParameters;
		m_StartTime = Time.time;
		m_EndTime = m_StartTime + (parameters.AnimationToPlay != null ? parameters.AnimationToPlay.length : 0f);
		if (parameters.Strikes != null)
		{
			foreach (StrikeData strike in parameters.Strikes)
			{
				m_EndTime = Mathf.Max(m_EndTime, m_StartTime + strike.Time + strike.Duration);
			}
		}
		if (attack.AttackDirection == Facing.Left || attack.AttackDirection == Facing.Right)
		{
			gameObject.GetOrCreateComponent<CharacterFacing>().CurrentFacing = attack.AttackDirection;
		}
		gameObject.GetOrCreateComponent<CombatAnimation>().CrossFadeCombatAnimation(parameters.AnimationToPlay, parameters.AnimationBlendTime);
		CombatStrikeController strikes = gameObject.GetOrCreateComponent<CombatStrikeController>();
		WatchForEvade(attack, strikes);
		strikes.ScheduleStrikes(attack);
		gameObject.GetOrCreateComponent<ActionController>().ScheduleCombatActions(parameters.Actions2, attack);
	}

	public void CancelAttack()
	{
		if (CurrentAttack == null)
		{
			return;
		}
		gameObject.GetOrCreateComponent<CombatStrikeController>().CancelAllStrikes();
		gameObject.GetOrCreateComponent<CombatAnimation>().StopCombatAnimation(CurrentAttack.AttackParameters.AnimationToPlay);
		Finish();
	}

	void Update()
	{
		if (CurrentAttack == null)
		{
			return;
		}
		UpdateEvadeWindow();
		if (Time.time >= m_EndTime && CurrentAttack.StrikesPending <= 0)
		{
			Finish();
		}
	}

	private void Finish()
	{
		CombatAttack attack = CurrentAttack;
		CurrentAttack = null;
		m_SkillEvade = null;
		if (AttackFinished != null)
		{
			AttackFinished(attack);
		}
	}

	private void WatchForEvade(CombatAttack attack, CombatStrikeController strikes)
	{
		EvadeController evade = attack.Target != null ? attack.Target.GetComponent<EvadeController>() : null;
		if (evade == null)
		{
			return;
		}
		m_SkillEvade = new SkillEvade(evade.OnSkillEvadeSuccess, evade.OnAttackMissNoEvade, strikes, this, evade);
		strikes.StrikeImpacted += m_SkillEvade.OnStrikeImpacted;
		strikes.StrikeMissed += m_SkillEvade.OnStrikeMissed;
		AttackFinished += m_SkillEvade.OnAttackCancelled;
		evade.RegisterDelegate(m_SkillEvade.OnPlayerEvaded);
		m_WindowStep = 0;
	}

	// The window is the attack's DelayReactionWindow, counted from the attack's start.
	private void UpdateEvadeWindow()
	{
		TimeWindow window = CurrentAttack.AttackParameters.DelayReactionWindow;
		if (m_SkillEvade == null || window == null || window.StopTime <= window.StartTime)
		{
			return;
		}
		if (m_WindowStep == 0 && TimeInAttack >= window.StartTime)
		{
			m_SkillEvade.OpenWindow();
			m_WindowStep = 1;
		}
		if (m_WindowStep == 1 && TimeInAttack >= window.StopTime)
		{
			m_SkillEvade.CloseWindow();
			m_WindowStep = 2;
		}
	}
}
