/*
 * Recognises combos from the player's attacks and awards the best one after a pause. Update builds
 * every combo from customisation data, retrying each frame until at least one exists. Each new
 * attack or kill event is mapped to a tag reference, fed first to the active combos and then to
 * the combos that begin with that reference. Any progress pushes the combo timer back. When the
 * timer runs out, TickCombos scores the completed combo with the most progress, shows it on the
 * HUD if it isn't hidden, and resets every combo.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputRecognitionManager : SingletonBehaviour<InputRecognitionManager>
{
  private List<Combo> allCombos = new List<Combo>();

  private List<Combo> activeCombos= new List<Combo>();
  private Dictionary<string, List<Combo>> comboDictionary = new Dictionary<string, List<Combo>>();
  /// <summary>
  /// Collects every combo that finished since the timer last fired, so the longest can be chosen.
  /// </summary>
  private List<Combo> completedCombos = new List<Combo>(); // Start Complete ones so that we can copy them when the Mid Combo Timer Expires

  private CombatAttack lastAttack = null;
  private CharacterFacing playerFacing;

  public int MaxDisplayCombos = 5;

  public InputAttackFactory inputFactory;
  public InputCategory inputCategory;
  private float timeSinceLastEvent = 0.0f;
  public float MidComboTimeout = 0.6f;
  public float StartComboTimeout = 1.0f;

  public bool inited = false;

  private HUDComboNotifier comboNotifier;
  
  private CustomisationPlayer player;

  private float comboTimer;
  /// <summary>
  /// True means no deadline is pending. It starts true so nothing fires before the first match.
  /// </summary>
  private bool comboTimerHasTriggered = true;

  void Update()
  {
    // While no combos exist, initialisation is retried every frame and ticking is skipped.
    if( allCombos != null && allCombos.Count == 0)
    {
      InitInputRecognitionManager();
      return;
    }

    if(playerFacing == null)
    {
      GameObject player = PlayerController.LocalPlayer != null ? PlayerController.LocalPlayer.gameObject : null;
      if(player != null)
      {
        playerFacing = player.GetComponent<CharacterFacing>();
      }
    }

    if (PlayerController.LocalPlayer == null)
    {
      playerFacing = null;
    }

    TickCombos();
  }

  void ResetComboTimer(float resetTime)
  {
    // The deadline uses scaled Time.time, while Combo stamps its times with realtimeSinceStartup.
    comboTimer = Time.time + resetTime;
    comboTimerHasTriggered = false;
  }

  void TickCombos()
  {
    // This fires once per reset, on the first frame after the deadline passes; every other frame
    // returns here.
    if (comboTimer < Time.time && !comboTimerHasTriggered)
    {
      comboTimerHasTriggered = true;
    }
    else
    {
      return;
    }

    Combo longestCombo = null;
    int longest = 0;
    foreach (Combo combo in completedCombos)
    {
      // A strict comparison means that, on equal progress, the combo that completed first wins.
      if (combo.Progress > longest)
      {
        longestCombo = combo;
        longest = combo.Progress;
      }
    }

    if (longestCombo != null)
    {
      DoScore(longestCombo);
      if(comboNotifier != null && !longestCombo.Definition.hidden)
      {
        StartCoroutine(comboNotifier.PushDisplayCombo(longestCombo));
      }

      foreach (Combo combo in completedCombos)
      {
        combo.Restart();
      }
      completedCombos.Clear();
    }

    // Every combo's progress is reset when the timer fires, whether or not anything was scored.
    for (int i = 0; i < allCombos.Count; ++i)
    {
      Combo combo = allCombos[i];
      combo.Restart();
    }
  }

  private void InitInputRecognitionManager()
  {

    GameObject customisation = GameObject.Find("CustomisationCentralStandalone");
    if(customisation == null)
    {
      // No customisation? no combos.
      return;
    }
    player = CustomisationPlayer.GetPersistentInstance();

    CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
    if(customisationMgr == null)
    {
      return;
    }

    inputFactory.Init();
    allCombos = new List<Combo>();
    
    foreach(CustomisationMgr.ComboDefinition comboDefinition in customisationMgr.allComboDefinitions)
    {
      // The input list can be shorter than attackTags, because the factory skips unknown or badly
      // faced entries.
      List<InputAttack> inputs = inputFactory.CreateAttack(comboDefinition.attackTags, comboDefinition.attackFacings);
        
      Combo combo = new Combo(comboDefinition, inputs);
      allCombos.Add(combo);
      
      // Combos are keyed by their first attackTags entry exactly as written, and RecieveEvent
      // looks them up by the reference the factory maps a tag to.
      if(!comboDictionary.ContainsKey(comboDefinition.attackTags[0]))
      {
        comboDictionary.Add(comboDefinition.attackTags[0], new List<Combo>());
      }

      comboDictionary[comboDefinition.attackTags[0]].Add(combo);
    }

    inited = true;
  }

  void Awake()
  {
    SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(RecieveEvent);
    GameObject player = PlayerController.LocalPlayer != null ? PlayerController.LocalPlayer.gameObject : null;
    if(player != null)
    {
      playerFacing = player.GetComponent<CharacterFacing>();
    }

    // Clearing lastAttack on level exit stops an attack object from the old level from being
    // treated as a repeat.
    LevelManager.Instance.LevelExit += ResetLastAttack;
  }

  public void RegisterComboNotifier(HUDComboNotifier notifier)
  {
    comboNotifier = notifier;
  }

  public void UnregisterComboNotifier(HUDComboNotifier notifier)
  {
    // This clears the notifier whatever argument is passed.
    comboNotifier = null;
  }

  void ResetLastAttack()
  {
    lastAttack = null;
  }

  private void RecieveEvent(GameplayEvent cEvent)
  {
    if (!IsAttackEvent(cEvent))
    {
      return;
    }

    CombatAttack attack = (cEvent.additionalInfo as CombatContextInterface).Attack;
    // The same attack reported again, for example as an attack and then as a kill, is processed
    // only once.
    if (attack == lastAttack)
    {
      return;
    }

    lastAttack = attack;
 
    timeSinceLastEvent = Time.realtimeSinceStartup;

    string attackTagReference = GetAttackTagReference(attack.AttackParameters.TagsNew);
    // Attacks none of whose tags map to a reference are ignored entirely.
    if (!string.IsNullOrEmpty(attackTagReference))
    {
      // Active combos go first because UpdateNewCombos skips combos already active. If the order
      // were reversed, a combo started by this attack would also be advanced by it. When both
      // calls succeed, the later StartComboTimeout deadline wins.
      if (UpdateActiveCombos(attack))
      {
        ResetComboTimer(MidComboTimeout);
      }

      if (comboDictionary.ContainsKey(attackTagReference))
      {
        if (UpdateNewCombos(attack, comboDictionary[attackTagReference]))
        {
          ResetComboTimer(StartComboTimeout);
        }
      }
    }
						
  }


  private bool UpdateActiveCombos(CombatAttack attack)
  {
    bool isUpdating = false; ;
    for (int i = 0; i < activeCombos.Count; ++i)
    {
      Combo combo = activeCombos[i];
      
      Combo.Phase result = combo.RecieveEvent(attack, playerFacing.CurrentFacing);
      if (result == Combo.Phase.Active)
      {
        isUpdating = true;
        
        //we are a little lenient on the starting punch, so we can continue another input this frame.
        combo.Start();
      }
      else if (result == Combo.Phase.Complete && !completedCombos.Contains(combo))
      {
        completedCombos.Add(combo);
        activeCombos.Remove(combo);

        // Stepping i back after Remove keeps the next combo from being skipped.
        --i;
      }
      else if (result == Combo.Phase.Inactive)
      {
        combo.Restart();
        activeCombos.Remove(combo);
        
        --i;
      }
    }
    return isUpdating;
  }

  private bool UpdateNewCombos(CombatAttack attack, List<Combo> combos)
  {
    bool isUpdating = false;
    for (int i = 0; i < combos.Count; ++i)
    {
      Combo combo = combos[i];

      if (activeCombos.Contains(combo))
      {
        continue;
      }

      Combo.Phase result = combo.RecieveEvent(attack, playerFacing.CurrentFacing);
      if (result == Combo.Phase.Active)
      {
        isUpdating = true;
        
        combo.Start();
        if (!activeCombos.Contains(combo))
        {
          activeCombos.Add(combo);
        }
      }
      else if (result == Combo.Phase.Complete && !completedCombos.Contains(combo))
      {
        isUpdating = true;
        completedCombos.Add(combo);
      }
      else if (result == Combo.Phase.Inactive)
      {
        combo.Restart();
      }
    }
    return isUpdating;
  }

  private string GetAttackTagReference(List<AttackTag> tags)
  {
    string tagReference = string.Empty;

    // The first tag that has a mapping decides the reference, and an empty string means none
    // matched.
    foreach (AttackTag tag in tags)
    {
      if (inputFactory.TagToReferenceDict.ContainsKey(tag))
      {
        tagReference = inputFactory.TagToReferenceDict[tag];
        break;
      }
    }

    return tagReference;
  }

  private bool IsAttackEvent(GameplayEvent cEvent)
  {
    return (cEvent.type == GameplayEvent.Type.Attack || cEvent.type == GameplayEvent.Type.Kill);
  }

  private void DoScore(Combo completed)
  {
    // The Combo event is sent even for hidden combos. Only visible ones count towards level
    // progress and earn rewards.
    NotifyEventDistributor(completed);
    completed.Restart();

    if (!completed.Definition.hidden)
    {
      LevelManager.Instance.OnPlayerPerformCombo(completed.Definition.id);

      if(completed.Definition.rewardType == "Score")
      {
        // Score rewards are scaled by the player's combo multiplier. For example, a reward of 100
        // with a multiplier of 2 adds 200.
        ScoreManager.Instance.AddScore(completed.Definition.rewardAmount*player.GetComboScoreMultiplier());
      }
      else if (completed.Definition.rewardType == "Multiplier")
      {
        ScoreManager.Instance.MoveToNextMultiplierLevel();
      }
    }
	}

  void NotifyEventDistributor(Combo completed)
  {
    if(EventDistributor.Instance == null)
    {
      return;
    }

    EventDistributor.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Combo, completed, 0));
  }

  public Combo GetComboByID(int id)
  {
    foreach(Combo combo in allCombos)
    {
      if(combo.Definition.id == id)
      {
        return combo;
      }
    }

    return null;
  }

  void OnLevelWasLoaded()
  {
    CancelInvoke("TickCombos");
    // Only progress is reset here. The active and completed lists keep their entries.
    RestartAllCombos();
  }

  void RestartAllCombos()
  {
    if(allCombos == null || allCombos.Count == 0)
    {
      return;
    }

    foreach(Combo combo in allCombos)
    {
      combo.Restart();
    }
  }

  void OnDestroy()
  {
    if(EventDistributor.Instance != null)
    {
      EventDistributor.Instance.UnregisterDelegate(RecieveEvent);
    }

    if(LevelManager.Instance != null)
    {
      LevelManager.Instance.LevelExit -= ResetLastAttack;
    }
  }
}
