/*
 * Acts as the MonoBehaviour side of a Projectile. It forwards Unity's per-frame Update to the
 * Projectile and relays strikes aimed at the projectile's GameObject to whichever
 * ProjectileStrikeReceiver is current. It also does the scene-level work: it registers the object
 * to be ignored by CharacterPositionMonitor, plays looping audio and trail effects through a
 * CombatEffects component, schedules actions on an ActionController, and destroys the GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ProjectileBridge : MonoBehaviour, StrikeReceiver
{	
	public Projectile Projectile { get; set; }
	public ProjectileStrikeReceiver StrikeReceiver { get; set; }
    private CombatEffects effectsCompoenent;
	
	public Transform Transform { get { return transform; } }
	public Animation Animation { get { return animation; } }
	
	public GameObject GameObject { get { return gameObject; } }
	/// <summary>
	/// Fetches the ActionController, or adds one, on every access, so one is created the first time
	/// any actions are scheduled.
	/// </summary>
	public ActionController ActionController { get { return GameObject.GetOrCreateComponent<ActionController>(); } }
	
	public AudioCue audioCue {get; set;}
	public void InitializeProjectile(Projectile projectile, ProjectileStrikeReceiver strikeReceiver)
	{
		Projectile = projectile;
		StrikeReceiver = strikeReceiver;
        SingletonBehaviour<CharacterPositionMonitor>.Instance.AddIgnoreEnemy(this.gameObject);
        // CombatEffects is looked up once here; if the prefab lacks it, CreateEffects does
        // nothing.
        this.effectsCompoenent = this.GetComponent<CombatEffects>();
	}
	
	public void ReceiveStrike(CombatContact contact)
	{
		StrikeReceiver.ReceiveStrike(contact);
	}
	
	public bool WillImpact(CombatContact contact)
	{
		return StrikeReceiver.WillImpact(contact);
	}
	
	public void Destroy()
	{
		if (gameObject == null) return;
        StopAllCoroutines();
		Destroy(gameObject);
	}
	
	public void ScheduleCombatActions(IEnumerable<ScheduledCombatAction> actions, CombatContextInterface context)
	{
		ActionController.ScheduleCombatActions(actions, context);
	}
	
	public void ScheduleGameObjectActions(IEnumerable<ScheduledGameObjectAction> actions)
	{
		ScheduledGameObjectActionHelper.ScheduleGameObjectActions(ActionController, actions, this.gameObject);
	}
	
	/// <summary>
	/// InitializeProjectile must have set Projectile before the first frame, because this line
	/// dereferences it.
	/// </summary>
	void Update()
	{
		Projectile.Update(Time.deltaTime);
	}
	
	
	public void MakePlayerTargetable()
	{
        this.tag = "Enemy";
	}

    public void CreateEffects(CombatEffectData[] effectsData)
    {
		if(this.effectsCompoenent != null)
		{
	        // The looping audio cue plays before the effects. The factory sets audioCue only when
	        // the parameters supply one; otherwise it keeps its default.
	        this.effectsCompoenent.PlayLoopingAudioCue(this.audioCue);
	        foreach (CombatEffectData effectData in effectsData)
	        {
	            this.effectsCompoenent.PlayAndAttachEffect(effectData);
	        }
		}
    }
}
