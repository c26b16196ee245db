/*
 * Turns an attack's strike list into timed work on a private NTTimeline and runs that work each
 * frame. A strike with positive Duration becomes a StrikeProcess that starts at Time, stays in
 * Processes and is updated every frame, and is shut down at Time + Duration. A strike with zero or
 * negative Duration becomes a one-shot StrikeEvent at Time. Each process reports impacts, misses
 * and evasions through this controller's On methods, which forward them to the public actions.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CombatStrikeController : MonoBehaviour
{
    public Action<CombatContact> StrikeImpacted;
    public Action<CombatContact> StrikeMissed;
    public Action<CombatContact> StrikeEvaded;

    /// <summary>
    /// Holds the start, stop and one-shot strike commands until their time comes; those commands
    /// are what fill and empty Processes.
    /// </summary>
    NTTimeline Timeline = new NTTimeline();
    List<CombatProcess> Processes = new List<CombatProcess>();
    public bool Paused { get; set; }

    public void ScheduleStrikes(CombatAttack attack)
    {
        foreach (StrikeData strike in attack.AttackParameters.Strikes)
        {
            if (strike.Duration > 0)
            {
                ScheduleStrikeProcess(strike, attack, attack.AttackDirection);
            }
            else
            {
                ScheduleStrikeEvent(strike, attack, attack.AttackDirection);
            }

            // Called once per strike, whichever branch scheduled it; each strike's Shutdown later
            // calls attack.OnStrikeFinished.
            attack.OnStrikeScheduled();
        }
    }

    private void ScheduleStrikeEvent(StrikeData strike, CombatAttack attack, Facing strikeDirection)
    {
        StrikeProcess process = new StrikeProcess(strike, attack, strikeDirection);

        process.StrikeImpacted = OnStrikeImpacted;
        process.StrikeMissed = OnStrikeMissed;
		process.StrikeEvaded = OnStrikeEvaded;
        
        NTTimelineEvent activate = new NTTimelineEvent(strike.Time, new StrikeEvent(process, this));
        Timeline.ScheduleEvent(activate);
    }

    private void ScheduleStrikeProcess(StrikeData strike, CombatAttack attack, Facing strikeDirection)
    {
        StrikeProcess process = new StrikeProcess(strike, attack, strikeDirection);

        process.StrikeImpacted = OnStrikeImpacted;
        process.StrikeMissed = OnStrikeMissed;
		process.StrikeEvaded = OnStrikeEvaded;

        NTTimelineEvent activate = new NTTimelineEvent(strike.Time, new StartStrikeProcess(process, this));
        // For Time 0.5 and Duration 0.2, the process starts at 0.5 and is shut down at 0.7.
        NTTimelineEvent deactivate = new NTTimelineEvent(strike.Time + strike.Duration, new StopStrikeProcess(process, this));
        Timeline.ScheduleEvent(activate);
        Timeline.ScheduleEvent(deactivate);
    }

    /// <summary>
    /// Removing the timeline's pending events also removes pending StopStrikeProcess commands, so
    /// running processes are dropped without Shutdown and report no misses.
    /// </summary>
    public void CancelAllStrikes()
    {
        Processes.Clear();
        Timeline.RemoveAll();
    }

    public void AddProcess(CombatProcess inProcess)
    {
        Processes.Add(inProcess);
    }

    public void RemoveProcess(CombatProcess inProcess)
    {
        Processes.Remove(inProcess);
    }
    
    public void OnStrikeImpacted(CombatContact contact)
    {
        if (StrikeImpacted != null)
        {
            StrikeImpacted(contact);
        }

    }

    public void OnStrikeMissed(CombatContact contact)
    {
        if (StrikeMissed != null)
        {
            StrikeMissed(contact);
        }
    }

    public void OnStrikeEvaded(CombatContact contact)
    {
        if(StrikeEvaded != null)
        {
            StrikeEvaded(contact);
        }
    }

    void Update()
    {
        try
        {
            float deltaTime = Paused ? 0 : Time.deltaTime;
            // The timeline runs first, so processes its commands start or stop change the list
            // before it is enumerated below.
            Timeline.Update(deltaTime);

            foreach (CombatProcess p in Processes)
            {
                p.Update(deltaTime);
            }
        }
        catch (Exception e)
        {

            Exceptionator exceptionator = gameObject.GetOrCreateComponent<Exceptionator>();
            {
                exceptionator.AddException(e.Message);
            }
        }
    }

}
