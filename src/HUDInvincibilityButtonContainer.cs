/*
 * Button that starts or shows player invincibility and runs its visual effect. A click calls
 * TriggerInvincibility: in Campaign levels it only plays the effect if CustomisationPlayer already
 * reports the player invincible, while in other level types it asks CustomisationPlayer to start
 * invincibility, reapplies the player's damage-taken multiplier and plays the effect. Update makes
 * the attached particles flash near the end of the invincible period and, once it is over, removes
 * the effect and reapplies the multiplier. Invincibility state is read through
 * CustomisationPlayer.GetPersistentInstance on each access rather than cached.
 */
using UnityEngine;

public class HUDInvincibilityButtonContainer : MonoBehaviour
{ 
    public GameObject invincibilityEffectPrefab;
    public GameObject UnityNormalModeinvincibilityEffectPrefab;
    [ObjectAsType("Parameters/Names/SocketTypes")]
    public SocketType attachToSocket;
    /// <summary>
    /// Length in milliseconds of one hide/show flash cycle; particles are hidden for the first half
    /// of each cycle.
    /// </summary>
    public float millisFlashInterval = 10;
    /// <summary>
    /// Flashing runs while the remaining time is at or below this and above zero.
    /// </summary>
    public float flashStartTime = 2.0f;
    
    /// <summary>
    /// Looked up on the first effect play and reused by Update when it reapplies the damage
    /// multiplier.
    /// </summary>
    private GameObject player;
    private GameObject spawnedEffect;
    /// <summary>
    /// Particle systems under the current spawnedEffect, collected once per spawn so Update can
    /// toggle their renderers.
    /// </summary>
    private ParticleSystem[] pSystems;

    public bool CanTriggerInvincibility
    {
        get
        {
            CustomisationPlayer playerCustomisation = CustomisationPlayer.GetPersistentInstance();
            return playerCustomisation.HasTriggerableInvincibility();
        }
    }

    public bool IsPlayerInvincible
    {
        get
        {
            CustomisationPlayer playerCustomisation = CustomisationPlayer.GetPersistentInstance();
            return playerCustomisation.IsPlayerInvincible();
        }
    }

    public int InvincibilityTimeLeft
    {
        get 
        {
            CustomisationPlayer playerCustomisation = CustomisationPlayer.GetPersistentInstance();
            return playerCustomisation.GetInvincibilityTimeRemaining();
        }
    }

    private CustomisationPlayer cPlayer
    {
        get
        {
            return CustomisationPlayer.GetPersistentInstance();
        }
    }

    public void TriggerInvincibility()
    {
        // In Campaign levels this button cannot start invincibility; it only plays the effect for
        // one that is already active.
        if (!IsPlayerInvincible && LevelManager.Instance.CurrentLevelType == LevelType.Campaign)
            return;

        if (LevelManager.Instance.CurrentLevelType == LevelType.Campaign)
            PlayInvincibilityEffect();
        else
        {
            cPlayer.TriggerInvincibility();

            // Filled after cPlayer.TriggerInvincibility, so whatever that call changed is included
            // in the multiplier passed to the controller.
            PlayerInitializationData playerInitializationData = new PlayerInitializationData();

            cPlayer.FillPlayerInitializationData(playerInitializationData);

            GameObject player = GameObject.FindGameObjectWithTag("Player");

            // With no object tagged Player the multiplier step is skipped.
            if (player != null)
            {
                PlayerController playerController = player.GetComponent<PlayerController>();

                playerController.SetPlayerDamageTakenMultiplier(playerInitializationData);
            }
            PlayInvincibilityEffect();
        }
    }

    private void PlayInvincibilityEffect(bool ifred = false)
    {
        Debug.Log("send Successfull");
        if (player == null)
            player = GameObject.FindWithTag("Player");

        // Only one effect is kept: an earlier one is destroyed and unityTimerCouter.StartTime is
        // cleared before a new one is spawned.
        if (spawnedEffect != null)
        {
            unityTimerCouter.StartTime = 0;
            Destroy(spawnedEffect);
        }

        CombatEffects combatEffects = player.GetComponent<CombatEffects>();

        // Without CombatEffects on the player no new effect is spawned and Update has nothing to
        // flash.
        if (combatEffects != null)
        {
            if (ifred)
            {
                spawnedEffect = combatEffects.PlayAndAttachEffect(UnityNormalModeinvincibilityEffectPrefab, attachToSocket);
            }
            else
            {
                spawnedEffect = combatEffects.PlayAndAttachEffect(invincibilityEffectPrefab, attachToSocket);
            }
            pSystems = spawnedEffect.GetComponentsInChildren<ParticleSystem>();
        }
    }

    void Update()
    {
        if (spawnedEffect != null)
        {
            if ((InvincibilityTimeLeft <= flashStartTime && InvincibilityTimeLeft > 0) || (unityTimerCouter.StartTime <= flashStartTime && unityTimerCouter.StartTime > 0))
            {
                // Example with millisFlashInterval 10: at Time.time 1.003 the product is 1003,
                // 1003 % 10 is 3, below 5, so renderers are hidden; at 1.007 the remainder is 7
                // and they are shown.
                if ((Time.time * 1000) % millisFlashInterval < (millisFlashInterval / 2))
                {
                    foreach (ParticleSystem ps in pSystems)
                    {
                        if (ps.renderer.enabled == true)
                        {
                            ps.renderer.enabled = false;
                        }
                    }
                }
                else
                {
                    foreach (ParticleSystem ps in pSystems)
                    {
                        if (ps.renderer.enabled == false)
                        {
                            ps.renderer.enabled = true;
                        }
                    }
                }
            }
            else if(unityTimerCouter.StartTime <= 0 && !cPlayer.IsPlayerInvincible())
            {
                pSystems = null;
                Destroy(spawnedEffect);
                // Invincibility is over: the player takes damage again.
                PlayerInitializationData playerInitializationData = new PlayerInitializationData();
                cPlayer.FillPlayerInitializationData(playerInitializationData);
                player.GetComponent<PlayerController>().SetPlayerDamageTakenMultiplier(playerInitializationData);
            }
        }
    }

    void OnClick()
    {
        TriggerInvincibility();
    }
}
