/*
 * Asset that lists the drawable input instructions. Each one has a reference, a sequence of tap or
 * swipe steps, the player height it requires and the height it leaves the player at.
 * GetInstruction returns the first instruction whose reference matches, or null.
 */
using UnityEngine;

public class InputInstruction : ScriptableObject
{
  public enum InputType
  {
    Tap,
    Swipe
  }

  public enum PlayerHeight
  {
    Low,
    Normal,
    High,
    Unset
  }

  [System.Serializable]
  public class Instruction
  {
    public string reference;
    public InstructionStep[] steps;
    public PlayerHeight modifierRequired;
    public PlayerHeight result;
  }

  [System.Serializable]
  public class InstructionStep
  {
    public InputType inputType;
    public SwipeType direction;
  }

  public Instruction[] allInstructions;

  public Instruction GetInstruction(string byReference)
  {
    foreach(Instruction instruction in allInstructions)
    {
      if(instruction.reference == byReference)
      {
        return instruction;
      }
    }

    return null;
  }
}
