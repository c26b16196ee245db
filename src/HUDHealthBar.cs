/*
 * Drives the HUD health bar and the low-health warning sound. Once a local player exists, its
 * CombatHealth events set the bar's fill and stage colours, spawn a screen flash on each hit, and
 * start or stop a looping sound. Before that, changes to the saved health feed the bar instead.
 * Update fades the loop along a curve and ends it after a set time; it also ends on death, level
 * end or destruction, and is muted while the component is disabled. Listeners are added in Awake
 * and removed in OnDestroy and UnregisterPlayerCallbacks.
 */
using UnityEngine;

[AddComponentMenu("HUD/Health Bar")]
public class HUDHealthBar : MonoBehaviour
{
    [SerializeField]
    private HUDHealthBarParameters m_Parameters;
    [SerializeField]
    private UISprite m_HealthForeground;
    [SerializeField]
    private UISprite m_HealthBackground;
    [SerializeField]
    private GameObject m_TakeDamageFlashPrefab;
    [SerializeField]
    private Transform m_TakeDamageFlashAttachmentPoint;
    
    private AudioSource lowHealthLoopSource;
    private float LowHealthStartedTime;

    void OnPlayerSavedHealthChanged()
    {
        // Saved health drives the bar only while no local player exists, such as on the main menu;
        // once a player is registered, its CombatHealth takes over.
        if (PlayerController.LocalPlayer == null)
        {
            SetPlayerHealth(SaveData.PlayerSaveData.HealthFactor);
        }
    }

    void OnPlayerHealthChanged(CombatHealth playerHealth, float oldhealth)
    {
        SetPlayerHealth(playerHealth.CurrentHealthFactor);

        // The loop starts only when health crosses downward: the new percentage must be at or
        // below the threshold and above zero, the old one above it, and no loop may already be
        // playing. Example: with max 200, threshold 25, an old health of 60 (30%) and a new health
        // of 40 (20%), the loop starts.
        if (playerHealth.CurrentHealthPercent <= m_Parameters.HealthValueToPlayAudio
            && playerHealth.CurrentHealthPercent > 0.0f
            && lowHealthLoopSource == null
            && ((oldhealth / playerHealth.MaxHealth)*100f > m_Parameters.HealthValueToPlayAudio))
        {
            // Time.realtimeSinceStartup marks the fade's start, so the fade in Update runs on real
            // time and ignores time scale.
            LowHealthStartedTime = Time.realtimeSinceStartup;
            lowHealthLoopSource = FrontendUtils.PlayLoopingSound(m_Parameters.LowHealthAudio);
        }
        else if (lowHealthLoopSource != null
                && playerHealth.CurrentHealthPercent >= m_Parameters.HealthValueToPlayAudio)
        {
            FrontendUtils.StopLoopingSound(lowHealthLoopSource);
        }
    }

    void OnPlayerTakeDamage(CombatHealth playerHealth, float damage)
    {
        // The flash is placed at the attachment point's position and rotation before it is
        // parented, so it sits exactly on that point and then follows it.
        GameObject screenFlash = Instantiate(m_TakeDamageFlashPrefab) as GameObject;
        screenFlash.transform.position = m_TakeDamageFlashAttachmentPoint.position;
        screenFlash.transform.rotation = m_TakeDamageFlashAttachmentPoint.rotation;
        screenFlash.transform.parent = m_TakeDamageFlashAttachmentPoint;
    }

    void OnPlayerDied(CombatHealth playerHealth)
    {
        if (lowHealthLoopSource != null)
        {
            FrontendUtils.StopLoopingSound(lowHealthLoopSource);
            lowHealthLoopSource = null;
        }
    }

    void OnLevelEnded()
    {
        if (lowHealthLoopSource != null)
        {
            FrontendUtils.StopLoopingSound(lowHealthLoopSource);
            lowHealthLoopSource = null;
        }
    }

    void SetPlayerHealth(float healthFactor)
    {
        // Without the foreground sprite nothing is updated, not even the background colour.
        if (m_HealthForeground == null)
        {
            "Missing HealthForeground !!!!!!!! ".LogWarningTime();
            return;
        }

        m_HealthForeground.fillAmount = healthFactor;
        // The stage lookup takes a percentage, so a factor of 0.4 looks up 40; if no stage covers
        // it, both colours keep their previous values.
        var stage = m_Parameters.FindStageForHealthPercentage(healthFactor * 100.0f);
        if (stage != null)
        {
            m_HealthBackground.color = stage.BackgroundColour;
            m_HealthForeground.color = stage.ForegroundColour;
        }
    }

    public void UGCRefreshLife()
    {
        // Finds the player by its spawned clone name and redraws the bar from its current health
        // factor.
        SetPlayerHealth(GameObject.Find("Player(Clone)").GetComponent<CombatHealth>().CurrentHealthFactor);
    }

    void Update()
    {
        // Pressing M raises current health by half of what is missing: with max 100 and current 40
        // it becomes 70.
        if( Input.GetKeyDown( KeyCode.M ) )
        {
            // Applies spam medkit
            GameObject.Find("Player(Clone)").GetComponent<CombatHealth>().CurrentHealth += ( GameObject.Find("Player(Clone)").GetComponent<CombatHealth>().MaxHealth - GameObject.Find("Player(Clone)").GetComponent<CombatHealth>().CurrentHealth ) / 2.0f;
        }

        if (lowHealthLoopSource != null)
        {
            // The curve is sampled at elapsed time divided by fade time, so with a 4-second fade,
            // 1 second in samples it at 0.25; at 4 seconds the loop is stopped and released.
            float fadeApplyTime = Time.realtimeSinceStartup - LowHealthStartedTime;

            if (fadeApplyTime >= m_Parameters.LowHealthFadeTime)
            {
                FrontendUtils.StopLoopingSound(lowHealthLoopSource);
                lowHealthLoopSource = null;
            }
            else
            {
                lowHealthLoopSource.volume = m_Parameters.LowHealthVolumeFade.Evaluate(fadeApplyTime / m_Parameters.LowHealthFadeTime);
            }
        }
    }

    void Awake()
    {
        // The first callback runs when a local player becomes available and the second when it
        // goes away.
        PlayerController.AddLocalPlayerListener(RegisterPlayerCallbacks,UnregisterPlayerCallbacks);

        // for main menu screen
        SaveData.PlayerSaveData.HealthChanged += OnPlayerSavedHealthChanged;
    }

    void OnDestroy()
    {
        PlayerController.RemoveLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
        // A player still present at destruction is unregistered here, so this bar's handlers are
        // removed from its CombatHealth and from the level events.
        if (PlayerController.LocalPlayer != null)
        {
            UnregisterPlayerCallbacks(PlayerController.LocalPlayer);
        }

        if (lowHealthLoopSource != null)
        {
            FrontendUtils.StopLoopingSound(lowHealthLoopSource);
            lowHealthLoopSource = null;
        }
    }

    void OnEnable()
    {
        // Muting keeps the same source and start time. Because elapsed time is measured in real
        // time, the fade position keeps advancing while the bar is disabled.
        if (lowHealthLoopSource != null)
        {
            FrontendUtils.MuteLoopingSound(lowHealthLoopSource, false);
        }
    }

    void OnDisable()
    {
        if (lowHealthLoopSource != null)
        {
            FrontendUtils.MuteLoopingSound(lowHealthLoopSource, true);
        }
    }

    void RegisterPlayerCallbacks(PlayerController player)
    {
        CombatHealth health = player.GetOrCreateComponent<CombatHealth>();
        health.HealthChanged += OnPlayerHealthChanged;
        health.DamageTaken += OnPlayerTakeDamage;
        health.Died += OnPlayerDied;
        // The bar is drawn once on registration, so it shows current health before any change
        // event arrives.
        SetPlayerHealth(health.CurrentHealthFactor);

        // Both level-cleared and level-quit end the low-health loop through OnLevelEnded.
        SingletonBehaviour<LevelManager>.Instance.LevelCleared += OnLevelEnded;
        SingletonBehaviour<LevelManager>.Instance.LevelQuit += OnLevelEnded;
    }

    void UnregisterPlayerCallbacks(PlayerController player)
    {
        CombatHealth health = player.GetOrCreateComponent<CombatHealth>();
        health.HealthChanged -= OnPlayerHealthChanged;
        health.DamageTaken -= OnPlayerTakeDamage;
        health.Died -= OnPlayerDied;

        // because race conditions on Sceene load 
        if (SingletonBehaviour<LevelManager>.Instance != null)
        {
            SingletonBehaviour<LevelManager>.Instance.LevelCleared -= OnLevelEnded;
            SingletonBehaviour<LevelManager>.Instance.LevelQuit -= OnLevelEnded;
        }
    }
}
