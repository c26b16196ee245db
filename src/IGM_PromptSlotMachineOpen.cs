/*
 * Presses the slot machine button by sending it OnClick, then returns true.
 */
using UnityEngine;

public class IGM_PromptSlotMachineOpen : IGMActionEvent
{
    public override bool Execute()
    {
		GameObject igmPromptSupplieMenu = GameObject.Find("Button_2_Slot_Machine");
		igmPromptSupplieMenu.SendMessage("OnClick");
		return true;
	}
}
