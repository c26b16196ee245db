/*
 * Asset settings for a breakable projectile: the tags that break it, the actions run on break, and
 * the mover used afterwards. The mover is stored as a ScriptableObject and cast when read.
 */
using UnityEngine;


public class ProjectileStrikeReceiver_BreakOnHitParameters : ScriptableObject, ProjectileStrikeReceiverParameters
{
	public AttackTag[] BreakTags;
	
	public ScheduledGameObjectAction[] BreakActions;
	
	[SerializeField][EditInlineNew(typeof(ProjectileMoverParameters))] ScriptableObject BreakMover;
	public ProjectileMoverParameters ProjectileMoverParameters {get{return BreakMover as ProjectileMoverParameters;}}
}
