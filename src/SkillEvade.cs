/*
 * Decides whether a missed strike counts as a skilled evade by tracking whether the player evaded
 * while a timing window was open. Callers open and close the window and report player evades. When
 * a strike misses, the success or miss callback runs and gameplay events are sent. An impact or
 * the end of the attack stops tracking through Cleanup, which swaps the callbacks for no-ops and
 * detaches this object from the strike controller, attack component and evade controller.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class SkillEvade
{
	protected enum WindowStatus
	{
		None,
		Open,
		Closed
	};
	
	protected WindowStatus windowStatus;

	protected bool PlayerHasEvadedInsideWindow;
	
	/// <summary>
	/// Initialised to a no-op, the same value Cleanup restores.
	/// </summary>
	protected Action<GameObject> SkillEvadeSuccess = new Action<GameObject> ( (GameObject a) => { });	
	
	protected Action<GameObject> AttackMiss = new Action<GameObject> ( (GameObject a) => { });          
	
	protected List<CombatStrikeController>  strikeController = new List<CombatStrikeController>();
    protected List<CombatAttackComponent>   attackComponent = new List<CombatAttackComponent>();
    protected List<EvadeController>         evadeController = new List<EvadeController>();


	/// <summary>
	/// Only non-null collaborators are stored, so Cleanup skips any that were not supplied.
	/// </summary>
	public SkillEvade(Action<GameObject> inSuccess, Action<GameObject> inMiss, CombatStrikeController inStrikeController, CombatAttackComponent inAttackComponent, EvadeController inEvadeController)
    {
        SkillEvadeSuccess = inSuccess;
        AttackMiss = inMiss;

        windowStatus = WindowStatus.None;
		PlayerHasEvadedInsideWindow = false;
		
		if(inStrikeController != null)
		{
			strikeController.Add(inStrikeController);
		}

		if (inAttackComponent != null)
		{
			attackComponent.Add(inAttackComponent);
		}

		if (inEvadeController != null)
		{
			evadeController.Add(inEvadeController);
		}
    }
	
    private SkillEvade()
    {
		
	}
	
	public void OpenWindow()
	{
		windowStatus = WindowStatus.Open;
	}
	
	public void CloseWindow()
	{
		windowStatus = WindowStatus.Closed;
	}
	
	public void OnPlayerEvaded()
	{
		// Evades before OpenWindow or after CloseWindow leave the flag unchanged.
		if(windowStatus == WindowStatus.Open)
		{
			PlayerHasEvadedInsideWindow = true;
		}
	}

       public void OnStrikeImpacted(CombatContact contact)
        {
            // An impact ends tracking without sending any gameplay event.
            windowStatus = WindowStatus.None;
            Cleanup();
        }

        public void OnAttackCancelled(CombatAttack attack)
        {
            // Listens to AttackFinished (see Cleanup), so this runs when the attack ends and sends
            // EvadeCancelled before detaching.
            NotifyEventDistributorEvadeFinished(attack);
            windowStatus = WindowStatus.None;
            Cleanup();
        }
	
	public void OnStrikeMissed(CombatContact contact)
	{
		if(PlayerHasEvadedInsideWindow)
		{
                	SkillEvadeSuccess(contact.Attacker);

            		// When this handler is subscribed to the controller's StrikeMissed, Evaded is
            		// set here inside StrikeProcess.Shutdown before that method checks
            		// contact.Evaded, so the same contact then also raises StrikeEvaded.
            		contact.Evaded = true;
		}
		else
		{
			AttackMiss(contact.Attacker);
		}
		
                NotifyEventDistributorEvadePerformed(contact, PlayerHasEvadedInsideWindow);
	}
	

	protected void Cleanup()
	{
		
		SkillEvadeSuccess = new Action<GameObject> ( (GameObject a) => { });	
		
		AttackMiss = new Action<GameObject> ( (GameObject a) => { });	

        foreach (CombatStrikeController inStrike in strikeController)
        {
            inStrike.StrikeImpacted -= OnStrikeImpacted;
            inStrike.StrikeMissed -= OnStrikeMissed;
        }

        foreach (CombatAttackComponent inAttack in attackComponent)
        {
            inAttack.AttackFinished -= OnAttackCancelled;
        }

        foreach (EvadeController inEvade in evadeController)
        {
            inEvade.UnregisterDelegate(OnPlayerEvaded);
        }
	}

        private void NotifyEventDistributorEvadePerformed(CombatContact contact, bool skill)
        {
            if (EventDistributor.Instance == null)
            {
                return;
            }

            if (skill)
            {
                EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.SkillEvadeStarted, null));
                // A skilled evade sends two events: a payload-free SkillEvadeStarted, then
                // SkillEvade with the contact. A plain miss sends a single Evade event.
                EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.SkillEvade,  contact));
            }
            else
            {
                EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Evade, contact));
            }
        }

        private void NotifyEventDistributorEvadeFinished(CombatAttack attack)
        {

            if (EventDistributor.Instance == null)
            {
                return;
            }
          
            EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.EvadeCancelled, attack));
        }
       
}
