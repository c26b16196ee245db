using UnityEngine;

/// <summary>
/// Decides what a character does in combat: an attack starts unless the character is reacting or
/// its current attack cannot yet be broken out of; a reaction interrupts any attack.
/// </summary>
public class CombatController : MonoBehaviour
{
	private CombatReaction m_Reaction;
	private float m_ReactionEnd;

	private CombatAttackComponent Attacks { get { return gameObject.GetOrCreateComponent<CombatAttackComponent>(); } }

	public bool IsReacting()
	{
		return m_Reaction != null;
	}

	public bool IsInCombat()
	{
		return IsReacting() || Attacks.IsAttacking();
	}

	public void RequestAttack(CombatAttack attack)
	{
		if (IsReacting())
		{
			return;
		}
		CombatAttackComponent attacks = Attacks;
		if (attacks.IsAttacking())
		{
			AttackParameters current = attacks.CurrentAttack.AttackParameters;
			float breakOut = attack.AttackDirection != attacks.CurrentAttack.AttackDirection ? current.ReverseBreakOutTime : current.BreakOutTime;
			if (attacks.TimeInAttack < breakOut)
			{
				return;
			}
		}
		attacks.StartAttack(attack);
	}

	public void RequestAttackAsReaction(AttackParameters attackParameters, GameObject target)
	{
		m_Reaction = null;
		Attacks.StartAttack(new CombatAttack(attackParameters, gameObject, target));
	}

	/// <summary>
	/// An additive reaction plays over whatever the character does; any other ends its attack and
	/// holds it for the reaction's break-out time (or its animation when that is not set).
	/// </summary>
	public void RequestReaction(CombatReaction reaction)
	{
		ReactionParameters parameters = reaction.ReactionParameters;
		if (!parameters.Additive)
		{
			Attacks.CancelAttack();
			m_Reaction = reaction;
			float length = parameters.AnimationToPlay != null ? parameters.AnimationToPlay.length : 0f;
			m_ReactionEnd = Time.time + (parameters.BreakoutTime > 0f ? parameters.BreakoutTime : length);
		}
		gameObject.GetOrCreateComponent<CombatAnimation>().CrossFadeCombatAnimation(parameters.AnimationToPlay, parameters.AnimationBlendTime);
		gameObject.GetOrCreateComponent<ActionController>().ScheduleCombatActions(parameters.Actions2, reaction);
	}

	void Update()
	{
		if (m_Reaction != null && Time.time >= m_ReactionEnd)
		{
			m_Reaction = null;
		}
	}
}
