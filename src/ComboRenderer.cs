/*
 * Builds a horizontal row of instruction widgets under this object, one per input of a combo, and
 * sets the label to the combo's localised name in upper case. Update keeps calling SetCombo until
 * it has been given a non-null combo, so a combo assigned before the component is ready still gets
 * drawn. Each SetCombo first hides and destroys the widgets from the previous combo, so only one
 * combo is shown at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboRenderer : MonoBehaviour
{
  public UILabel comboLabel;
  public int InstructionsPerLine = 5;
  private Combo combo;

  public GameObject instructionPrefab;
  public GameObject widthReference;
  private float width = 0f;
  private float height = 0f;
  public float offset;

  private float fudgeFactor = 275f;

  private bool inited;
  
  private List<InstructionRenderer> instructions = new List<InstructionRenderer>();

  
  void Update()
  {
    if(!inited)
    {
      SetCombo(combo);
    }
   }
  
  public void SetCombo(Combo newCombo)
  {
    combo = newCombo;
    // Old widgets are deactivated and then destroyed before new ones are built, so a null combo
    // leaves the renderer empty.
    HideCombo();
    ClearCombo();

    if(combo == null)
    {
      return;
    }

    inited = true;
    
    if(comboLabel != null)
    {
      comboLabel.text = Localization.instance.Get(combo.Definition.fancyNameLocalisationKey).ToUpper(); 
      comboLabel.MarkAsChanged();
    }
    
    width = widthReference.transform.localScale.x - (offset*2);
    height = widthReference.transform.localScale.y*2;
    
    // The row is centred on fudgeFactor. For example, with width 500 and InstructionsPerLine 5
    // each slot is 100 wide, so 4 inputs start at -200 + 275 = 75 and are placed at 75, 175, 275
    // and 375.
    float widthSection = (width/InstructionsPerLine);
    float posX = -((combo.Inputs.Count/2f)*widthSection) + fudgeFactor;
    
    InputInstruction.PlayerHeight lastHeight = InputInstruction.PlayerHeight.Unset;
    for(int i = 0; i < combo.Inputs.Count; ++i)
    {
      Vector3 startPos = new Vector3(posX,0,0);
      GameObject instructionObject = (GameObject)Instantiate(instructionPrefab, startPos, Quaternion.identity);
      instructionObject.transform.parent = this.gameObject.transform;
      instructionObject.transform.localScale = instructionPrefab.transform.localScale;
      InstructionRenderer instruction = instructionObject.GetComponent<InstructionRenderer>();
      instructions.Add(instruction);
      instructions[i].gameObject.SetActive(true);

      const bool hasDefaultModifierHeight = true;
      // The modifier is shown whenever the height the previous step leaves the player at differs
      // from the height this step needs. The first step compares against Unset, so it shows the
      // modifier unless its own modifierRequired is Unset.
      bool usedModifier = (lastHeight != combo.Inputs[i].instruction.modifierRequired) && hasDefaultModifierHeight;

      instructionObject.transform.localPosition = startPos;
      instructions[i].SetInstruction(combo.Inputs[i].instruction, usedModifier, height);
      // The comparison for the next step uses this step's result height, not its required height.
      lastHeight = combo.Inputs[i].instruction.result;
          
      posX += widthSection;
    }
  }

  public void ShowCombo()
  {
    foreach(InstructionRenderer ir in instructions)
    {
      ir.gameObject.SetActive(true);
    }
  }
  
  public void HideCombo()
  {
    foreach(InstructionRenderer ir in instructions)
    {
      ir.gameObject.SetActive(false);
    }
  }
  
  private void ClearCombo()
  {
    foreach(InstructionRenderer ir in instructions)
    {
      Destroy(ir.gameObject);
    }

    instructions.Clear();
  }

}
