/*
 * On click, requests the reward screen with a new empty report card, then loads MainMenu.
 */
using UnityEngine;

public class FrontendToRewardSceneLevelTransition : MonoBehaviour
{
		void	OnClick()
		{			
			FrontendMenuBridge.GetPersistentMenuBridge().RequestRewardScreen(new FrontendReportCard());
			Application.LoadLevel("MainMenu");
		}
}
