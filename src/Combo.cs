using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks progress through one combo definition's ordered attack inputs and reports its phase for
/// each impacting attack.
/// </summary>
public class Combo
{
  public enum Phase
  {
    Inactive,
    Active,
    Complete
  }

  public int[] Follows
  {
    get;
    private set;
  }

  public CustomisationMgr.ComboDefinition Definition
  {
    get;
    private set;
  }

  public List<InputAttack> Inputs
  {
    get;
    private set;
  }

  public int Progress
  {
    get;
    private set;
  }

  public float timeStarted;
  private Facing startedFacing = Facing.Undecided;
  
  public Combo(CustomisationMgr.ComboDefinition _definition, List<InputAttack> _inputs)
  {
    Definition = _definition;
    Inputs = _inputs;

    // follows is a '|'-separated list of ints; an empty or non-numeric entry makes int.Parse
    // throw.
    string[] followStrings = Definition.follows.Split('|');
    Follows = new int[followStrings.Length];
    for(int i = 0 ; i < followStrings.Length ; ++i)
    {
      Follows[i] = int.Parse(followStrings[i]);
    }
    startedFacing = Facing.Undecided;
  }

  public void Start()
  {
    timeStarted = Time.realtimeSinceStartup;
  }

  public void Restart()
  {
    startedFacing = Facing.Undecided;
    Progress = 0;
    timeStarted = Time.realtimeSinceStartup; 
  }

  /// <summary>
  /// Returns Inactive for attacks with no impact or attacks that do not match, Active while partway
  /// through, and Complete once every input is matched.
  /// </summary>
  public Phase RecieveEvent(CombatAttack attack, Facing playerFacing)
  {
    if(!attack.AnyImpacted)
    {
      return Phase.Inactive;
    }

    if(Progress >= Inputs.Count)
    {
      return Phase.Complete;
    }

    // A repeated punch may match the previous input again. It only advances when the current input
    // is also a punch, and it refreshes timeStarted either way.
    if(WasLastMatchPunch())
    {
      // Maybe we just executed the first punch of a double punch. if so, allow the second.
      InputAttack last = Inputs[Progress - 1];
      if(MatchTag(attack.AttackParameters.TagsNew, last.tag) &&
        MatchFacing(playerFacing, last.facing) &&
        attack.AnyImpacted)
      {
        if(IsPunch())
        {
          ++Progress;
        }

        timeStarted = Time.realtimeSinceStartup;
        if(Progress >= Inputs.Count)
        {
          return Phase.Complete;
        }

        return Phase.Active;
      }
    }
    
    //curr consider whether current is the next attack needed.

    InputAttack currAttack = Inputs[Progress];

    if(MatchTag(attack.AttackParameters.TagsNew, currAttack.tag) &&
       MatchFacing(playerFacing, currAttack.facing) &&
       attack.AnyImpacted)
    {
      ++Progress;
      timeStarted = Time.realtimeSinceStartup;
      if(Progress >= Inputs.Count)
      {
        return Phase.Complete;
      }

      // Facing is locked after the second match, so facing is never checked for the first two
      // inputs.
      if(Progress == 2)
      {
        startedFacing = playerFacing;
      }
      return Phase.Active;
    }

    // No match. Sink the combo.

    startedFacing = Facing.Undecided;
    return Phase.Inactive;
  }

  public bool IsInProgress()
  {
    return Progress > 0;
  }

  bool WasLastMatchPunch()
  {
    if(Progress == 0) 
    { 
      return false; 
    }

    bool wasPunch =  SingletonBehaviour<InputRecognitionManager>.Instance.inputCategory.IsInputAttackCategory(InputCategory.TagCategory.Punch, Inputs[Progress - 1]);
    return wasPunch;
  }

  bool IsPunch()
  {
    bool isPunch = SingletonBehaviour<InputRecognitionManager>.Instance.inputCategory.IsInputAttackCategory(InputCategory.TagCategory.Punch, Inputs[Progress]);
    return isPunch;
  }

  /// <summary>
  /// Matches when the two lists share at least one tag; an empty list on either side never matches.
  /// </summary>
  bool MatchTag(List<AttackTag> inTags, List<AttackTag> matchTags)
  {
    foreach(AttackTag inTag in inTags)
    {
      foreach(AttackTag matchTag in matchTags)
      {
        if(inTag == matchTag)
        {
          return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// Right means the same facing as when the combo was locked, Left means the opposite. Any other
  /// required facing fails once the facing is locked.
  /// </summary>
  bool MatchFacing(Facing currentFacing, Facing facingNeeded)
  {
    // no need to match for undecided starting direction
    if(startedFacing == Facing.Undecided || startedFacing == Facing.Unknown)
    {
      return true;
    }

    // if facing needed is Right just make sure we are facing the same way as when it started
    if(facingNeeded == Facing.Right)
    {
      return currentFacing == startedFacing;
    }

    // If We want to match a left move then we want to face the opposite way we started.
    if(facingNeeded == Facing.Left)
    {
      return currentFacing != startedFacing;
    }

    return false;
  }
}
