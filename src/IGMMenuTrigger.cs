/*
 * On each enable, tells the in-game messaging manager which menu was just entered so that the
 * manager can fire that menu's message; it does nothing when no manager is found.
 */
using UnityEngine;

public class IGMMenuTrigger : MonoBehaviour
{
	//*****************
	//***
	//***		Public Variables
	//***
	//*****************
	
	public enum MenuTriggerEnum{MainMenu, GearsMenu, WeaponsMenu, DojoMenu, SuppliesMenu}
	
	/// <summary>
	/// Picks which IGMManager menu entry notifier OnEnable calls.
	/// </summary>
	public MenuTriggerEnum whichMenu;
	
    void Start()
    {
	}
	
    void Update()
    {
	}
	
    void OnEnable()
    {
		IGMManager igmMgr = IGMManager.GetFromInGameMessaging();
		if (igmMgr == null)
		{
			return;
		}
		
		if (whichMenu == MenuTriggerEnum.MainMenu) { igmMgr.OnMainMenuEntry(); }
		else if (whichMenu == MenuTriggerEnum.GearsMenu) { igmMgr.OnGearsMenuEntry(); }
		else if (whichMenu == MenuTriggerEnum.WeaponsMenu) { igmMgr.OnWeaponsMenuEntry(); }
		else if (whichMenu == MenuTriggerEnum.DojoMenu) { igmMgr.OnDojoMenuEntry(); }
		else if (whichMenu == MenuTriggerEnum.SuppliesMenu) { igmMgr.OnSuppliesMenuEntry(); }
	}
}
