/*
 * Outside the MainMenu scene it loads the main menu; inside it, it presses the character button if
 * one is present. Both paths return true.
 */
using UnityEngine;

public class IGM_PromptMainMenu : IGMActionEvent
{
    public override bool Execute()
    {
		// Move if not in main menu
		if (Application.loadedLevelName != "MainMenu")
		{
			LevelManager.Instance.LoadMainMenu(null);
		}
		else
		{
			GameObject igmPromptCharacterMenu = GameObject.Find("Button_JumpToCharacter");
			if (igmPromptCharacterMenu != null)
			{
				igmPromptCharacterMenu.SendMessage("OnClick");
			}
		}
		return true;
	}
}
