/*
 * A ScriptableObject holding one attack's data: camera effects, animations, timings, strikes,
 * tags, actions, height, direction, damage, score and range. It also serves as its own attack
 * selector and its own reaction. Selecting an attack yields only this asset. Selecting a reaction
 * returns it, and playing that reaction makes the victim perform this same attack back at the
 * attacker.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackParameters : ScriptableObject, ReactionInterface, AttackSelectorInterface,ReactionSelectorInterface
{
	[ObjectAsType("Parameters/Camera/RollEffects")]
	public CameraRollEffectParameters CameraRollEffect=null;
	[ObjectAsType("Parameters/Camera/ShakeEffects")]
    public CameraShakeEffectParameters CameraShakeEffect = null;
    [ObjectAsType("Parameters/Camera/TrackingEffects")]
    public CameraTrackingEffectParameters CameraTrackingEffect = null;

	[InspectorTooltip("This animation plays on the character as soon as the attack is triggered")]
	public AnimationClip AnimationToPlay;

	public float AnimationBlendTime=0;
	[EditInlineNew(typeof(ConditionInterface<GameObject>))]
	public Object HoldAnimCondition;
	public AnimationClip HoldAnimation;
	[InspectorTooltip("Specifies time after which a new attack is allowed to interrupt this attack. Reactions are always allowed to interrupt this attack.")]
	public float BreakOutTime;
	public TimeWindow DelayReactionWindow;

	[InspectorTooltip("Times during attack at which we perform hit detection. If hit is successful, reaction starts at this time. Multiple strike times can be defined for attacks that have multiple hits.")]
	public StrikeData[] Strikes;
	public List<AttackTag> TagsNew;
	public List<ScheduledCombatAction> Actions2;
	[InspectorTooltip("Specifies the height of the attack.")]
	public AttackHeight Height = AttackHeight.Unknown;
	[InspectorTooltip("Specifies is attack is performed forwards or backwards.")]
	public AttackDirection Direction = AttackDirection.InBetween;
	[InspectorTooltip("Specifies time after which a new opposite direction (E vs W) attack is allowed to interrupt this attack.")]
	public float ReverseBreakOutTime = 0.1f;
	[InspectorTooltip("Damage dealt to the target is attack is successful.")]
	public float Damage = 1f;
	public float ScoreOnHit = 1;
	public float AttackRange = 3;

	/// <summary>
	/// Ignores the contact and returns this asset as the reaction.
	/// </summary>
	public ReactionInterface SelectReaction(CombatContact contact)
	{
		return this;
	}

	/// <summary>
	/// The victim gets a CombatController if it lacks one, then requests this attack as a reaction,
	/// passing the original attacker from the contact.
	/// </summary>
	public void Play(CombatContact contact)
	{
		CombatController victimController = contact.Victim.GetOrCreateComponent<CombatController>();
		victimController.RequestAttackAsReaction(this,contact.Attack.Attacker);
	}

	/// <summary>
	/// Constant false; this reaction never reports an impact of its own.
	/// </summary>
	public bool Impacted
	{
		get{
			return false;
		}
	}
	
	/// <summary>
	/// Yields exactly one attack, this asset, whatever the context; HasAttacks returns true to
	/// match.
	/// </summary>
	public IEnumerable<AttackParameters> SelectAttack(AttackSelectionContext context)
	{
		yield return this;
	}
	
	public bool HasAttacks()
	{
		return true;
	}
}
