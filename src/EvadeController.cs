/*
 * Handles a character's evades. Starting an evade notifies registered listeners and, if a
 * distributor exists, sends it a gameplay event. A successful skill evade spawns the configured
 * effects at sockets and plays an optional audio cue. It then schedules slow motion, starts a
 * damage buff, and notifies the level manager and the success listeners. SkillEvadeActive is set
 * on success and cleared only by the slow-motion callback, so another success that arrives during
 * slow motion is ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EvadeController : MonoBehaviour
{
    /// <summary>
    /// Passed as the length of the slow-motion period; success handling stays locked until that
    /// period's callback runs.
    /// </summary>
    public float SkillEvadeDuration = 0.025f;
    public float SkillEvadeSlomoMultiplier = 0.2f;
    /// <summary>
    /// Passed with SkillEvadeDamageDuration to BuffsComponent.StartBuff on each accepted skill
    /// evade.
    /// </summary>
    public float SkillEvadeDamageMultiplier = 2.0f;
    public float SkillEvadeDamageDuration = 3.0f;

    /// <summary>
    /// Both start as empty lambdas, so they can be invoked without a null check, even after every
    /// registered delegate has been removed.
    /// </summary>
    protected Action EvadeStarted = () => {};
    protected Action<GameObject> SkillEvadeSuccess = (a) => {};

    /// <summary>
    /// SetSkillEvadeEffect keeps at most one entry in each list, and success spawns one instance
    /// per socket and prefab pair, so an empty list means no effect is spawned.
    /// </summary>
    protected List<SocketData> SkillEvadeEffectSocket = new List<SocketData>();
    protected List<GameObject> SkillEvadeEffectPrefab = new List<GameObject>();

    protected AudioCue SkillEvadeEffectAudioCue;

    private bool SkillEvadeActive;

    public void RegisterDelegate(Action inDelegate)
    {
        EvadeStarted += inDelegate;
    }

    public void UnregisterDelegate(Action inDelegate)
    {
        EvadeStarted -= inDelegate;
    }

    public void RegisterSuccessDelegate(Action<GameObject> inDelegate)
    {
        SkillEvadeSuccess += inDelegate;
    }

    /// <summary>
    /// Replaces the whole previous configuration: a null socket or prefab turns the visual effect
    /// off, and a null cue turns the sound off.
    /// </summary>
    public void SetSkillEvadeEffect(SocketData inSocket, GameObject inPrefab, AudioCue inCue = null)
    {
        SkillEvadeEffectSocket.Clear();
        if (inSocket != null)
             SkillEvadeEffectSocket.Add(inSocket);

        SkillEvadeEffectPrefab.Clear();
        if (inPrefab != null)
        {
            SkillEvadeEffectPrefab.Add(inPrefab);
        }

        SkillEvadeEffectAudioCue = null;
        if (inCue != null)
        {
            SkillEvadeEffectAudioCue = inCue;
        }
    }

    public void OnEvadeStarted()
    {
        // Local listeners run before the distributor is told.
        EvadeStarted();
        NotifyEventDistributor();
    }
    
    public void OnSkillEvadeSlomoFinished()
    {
        SkillEvadeActive = false;
    }

    public void OnSkillEvadeSuccess(GameObject inEvaded)
    {
        // Stops overlapping skill evades while the previous slow motion is still running.
        if (SkillEvadeActive)
            return;

        SkillEvadeActive = true;

        CharacterSockets sockets = gameObject.GetOrCreateComponent<CharacterSockets>();

        foreach (SocketData socket in SkillEvadeEffectSocket)
        {
            foreach (GameObject prefab in SkillEvadeEffectPrefab)
            {
                GameObject instance = Instantiate(prefab) as GameObject;
                sockets.MoveToSocket(socket.SocketType, instance);

                // face effect to left
                CharacterFacing facing = gameObject.GetComponent<CharacterFacing>();
                if (facing.CurrentFacing == Facing.Left)
                {
                    // Turning 180 degrees about world up mirrors the effect for a character facing
                    // left.
                    instance.transform.Rotate(Vector3.up, 180, Space.World);
                }
            }
        }

        if (SkillEvadeEffectAudioCue != null)
        {
            CombatEffects combatEffects = gameObject.GetOrCreateComponent<CombatEffects>();
            if (combatEffects != null)
            {
                combatEffects.PlayAudioCue(SkillEvadeEffectAudioCue);
            }
        }

        // Reuses any scheduler already in the scene, or else creates a host object for one.
        NTChronomaticComponent chrono = FindObjectOfType(typeof(NTChronomaticComponent)) as NTChronomaticComponent;
        if (chrono == null)
        {
            GameObject g = new GameObject("_NTChrono");
            chrono = g.AddComponent<NTChronomaticComponent>();
        }

        // The callback OnSkillEvadeSlomoFinished clears SkillEvadeActive and allows the next skill
        // evade.
        chrono.ScheduleSloMoDuration(SkillEvadeSlomoMultiplier, SkillEvadeDuration, OnSkillEvadeSlomoFinished);

        BuffsComponent buffs = gameObject.GetOrCreateComponent<BuffsComponent>();
        buffs.StartBuff(SkillEvadeDamageMultiplier, SkillEvadeDamageDuration);

        SingletonBehaviour<LevelManager>.Instance.OnPlayerEvaded();

        // Success listeners run last, after the effects, slow motion, buff and level notification.
        SkillEvadeSuccess(inEvaded);
    }

    /// <summary>
    /// Only records an enemy miss with the level manager; it plays no effects and starts no slow
    /// motion.
    /// </summary>
    public void OnAttackMissNoEvade(GameObject inEvaded)
    {
        SingletonBehaviour<LevelManager>.Instance.OnEnemyMissed();
    }
    
    private void  NotifyEventDistributor()
    {
        // Returns quietly when there is no distributor; the delegates have already been called.
        if(SingletonBehaviour<EventDistributor>.Instance == null)
        {
            return;
        }
        GameplayEvent gameEvent = new GameplayEvent(GameplayEvent.Type.EvadeStarted);
        SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(gameEvent);
    }
}
