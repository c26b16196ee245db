/*
 * Holds one step a combo expects: its name, the tags any one of which can satisfy it, the facing
 * it needs, and the instruction used to draw it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InputAttack
{
  public string name;
  public List<AttackTag> tag;
  public Facing facing;
  public InputInstruction.Instruction instruction;

  public InputAttack(string _reference, List<AttackTag> _tag, Facing _facing, InputInstruction.Instruction _instruction)
  {
    name = _reference;
    tag = _tag;
    facing = _facing;
    instruction = _instruction;
  }
}
