/*
 * Runs one strike of an attack: it gathers candidate targets, turns those in range into contacts
 * and reports the outcome. Startup takes a snapshot of targets from the attack's TargetSelector.
 * Each Update tries the remaining targets, skips those that fail the contact, projectile or
 * condition checks, and strikes those within MaxDistance on the x axis. Contacts are recorded on
 * the shared CombatAttack, so the checks and Shutdown see contacts from every strike of that
 * attack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StrikeProcess : CombatProcess
{
    public Action<CombatContact> StrikeImpacted;
    public Action<CombatContact> StrikeMissed;
    public Action<CombatContact> StrikeEvaded;
	
	//Business Logic	
	private List<GameObject> ValidTargets = new List<GameObject>();

    private StrikeData strike;
    private CombatAttack attack;
    private Facing strikeDirection;

    public StrikeProcess(StrikeData inStrike, CombatAttack inAttack, Facing Direction)
    {
        strike = inStrike;
        attack = inAttack;
        strikeDirection = Direction;
    }

    /// <summary>
    /// The list is filled once; targets that appear later are not picked up.
    /// </summary>
    public void Startup()
    {
        // Find targets
	foreach(GameObject target in attack.TargetSelector.Targets(strikeDirection))
	{
		ValidTargets.Add(target);
	}
    }

    public void Update(float deltaTime)
    {
        UpdateUsingValidTargetsOnly();
    }

    private void UpdateUsingValidTargetsOnly()
    {
		int c = 0;
		while(c<ValidTargets.Count)
		{
			GameObject target = ValidTargets[c];
			// Also catches destroyed objects, since Unity's null comparison treats them as null.
			if(target==null)
			{
				ValidTargets.RemoveAt(c);
				continue;
			}

			bool EarlyOut = false;
			
            EarlyOut |= EarlyOutForInvalidTargets(attack, target);
            EarlyOut |= EarlyOutForProjectiles(strike, target);
            EarlyOut |= EarlyOutForConditions(strike, attack);
			
			// Skipped targets stay in the list and are checked again on the next Update.
			if(EarlyOut)
			{
				c++;
				continue;
			}
			
			Transform attacker = attack.Attacker.transform;

			float atkDist = Mathf.Abs(attacker.position.x - target.transform.position.x);

			// Only x distance counts: with the attacker at x 2.0, the target at 3.0 and
			// MaxDistance 1.3, the distance is 1.0 and the strike hits. A MaxDistance below
			// float.Epsilon strikes at any distance.
			if(atkDist < strike.MaxDistance || strike.MaxDistance < float.Epsilon)
			{
				ContactStrike(attack, strike, target);
				// Removal means each target is struck at most once per process; the index is not
				// advanced because the next target has shifted into slot c.
				ValidTargets.RemoveAt(c);	
			}
			else
			{
				c++;
			}
		}
    }
	
	private bool EarlyOutForInvalidTargets(CombatAttack inAttack, GameObject target)
	{
		bool EarlyOut = false;
		foreach (CombatContact contact in inAttack.Contacts)
		{
            // A recorded contact whose victim is gone blocks every target.
            if (contact.Victim == null)
            {
                EarlyOut = true;
            }

			if (contact.Victim == target)
			{
				EarlyOut = true;
			}
			
			// Without AllowMultiTarget, a MultiTarget-tagged target is refused once the attack has
			// contacted a victim that lacks that tag.
			if (!strike.AllowMultiTarget && target.HasCharacterTag(CharacterTag.Fixed.MultiTarget) && contact.Victim != null && !contact.Victim.HasCharacterTag(CharacterTag.Fixed.MultiTarget))
			{
				EarlyOut = true;
			}
		}
		
		return EarlyOut;
	}
	
	private bool EarlyOutForProjectiles(StrikeData inStrike, GameObject target)
	{
		bool EarlyOut = false;
		
		if (inStrike.ProjectileOnly && !target.IsProjectile())
		{
			EarlyOut = true;
		}
		
		return EarlyOut;
	}
	
	private bool EarlyOutForConditions(StrikeData inStrike, CombatAttack inAttack)
	{
		bool EarlyOut = false;
		
		if (inStrike.Condition != null)
		{
			ConditionInterface<CombatContextInterface> Condition = inStrike.Condition as ConditionInterface<CombatContextInterface>;
			
			if (Condition != null && !Condition.IsValid(inAttack))
			{			
				EarlyOut = true;
			}
		}
		
		return EarlyOut;
	}
	
	private void ContactStrike(CombatAttack attack, StrikeData strike, GameObject victim)
	{
        CombatContact contact = null;
        try
        {
		contact = attack.AddContact(victim, strike);
        }
        catch (Exception e)
        {
            Exceptionator.StaticException("combat contact exception" + e.Message);
        }

        // Each stage has its own try block, so a failure is reported with its own prefix and the
        // later stages still run.
        try
        {
		victim.ForEachComponent<StrikeReceiver>( (t) => { t.ReceiveStrike(contact); });
        }
        catch (Exception e)
        {
            Exceptionator.StaticException("combat strike exception" + e.Message);
        }

        try
        {
		if (contact.Impacted && StrikeImpacted != null)
		{
			StrikeImpacted(contact);
		}

        NotifyEventDistributor(contact);
        }
        catch (Exception e)
        {
            Exceptionator.StaticException("combat impacted exception" + e.Message);
        }
	}

    private void NotifyEventDistributor(CombatContact contact)
    {
        // Generate the appropriate gameplay events
        if (EventDistributor.Instance == null)
        {
            return;
        }

        if (contact == null || contact.Attack.Attacker == null || contact.Victim == null)
        {
            return;
        }

        // A player attacker produces Kill or Attack for every contact, impacted or not; a player
        // victim produces HitInterrupt only when impacted.
        if (contact.Attack.Attacker.GetComponent<PlayerController>() != null)
        {
            // The player is doing stuff
            if (contact.CausedDeath)
            {
                EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Kill, contact));
            }
            else 
            {
                EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Attack, contact));
            }
        }
        else if (contact.Victim.GetComponent<PlayerController>() != null && contact.Impacted)
        {
			// The player is not doing stuff
            EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.HitInterrupt, null));
        }
    }

    public void Shutdown()
    {
        // Walks all contacts on the attack, including those made by its other strikes.
        foreach (CombatContact contact in attack.Contacts)
        {
            if (!contact.Impacted)
            {
                contact.Missed = true;
            }

            if (contact.Missed && StrikeMissed != null)
            {
                StrikeMissed(contact);
            }

			if(contact.Evaded && StrikeEvaded != null)
            {
                StrikeEvaded(contact);
            }
        }

        attack.OnStrikeFinished();
    }

    /// <summary>
    /// Calls compile away unless SHOW_LOG is defined.
    /// </summary>
    [System.Diagnostics.Conditional("SHOW_LOG")]
    void Log(string message)
    {
        message = "CombatStrikeController: " + message;

        NTExtensions.LogTime(message);
    }
}
