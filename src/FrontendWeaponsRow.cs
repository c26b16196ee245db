/*
 * Holds the identity of one row in the weapons list: weapon name, resource type, level and item
 * index, filled by Set. While enabled, the row registers itself with the shared mediator. For the
 * purchase tutorial it plays the tween on its Panel_Weapon child and hands the completion object
 * to every purchase button under that panel. It then disables the enclosing draggable panel so the
 * list cannot scroll.
 */
using UnityEngine;

public class FrontendWeaponsRow : MonoBehaviour, IFrontendSelectorButton
{
	public enum ResourceType
	{
		Weapon,
		Ammo,
		Bundle
	}
	private string myWeaponName;
	private ResourceType myResourceType;
	private int myWeaponLevel;
	private int myItemIndex;
	FrontendWeaponsMediator myMediator;	
	
	public GameObject starUnlockPanel;
	#region Id accessors
	public string GetWeaponName()
	{
		return myWeaponName;
	}
	
	public ResourceType GetResourceType()
	{
		return myResourceType;
	}
	
	public int GetWeaponLevel()
	{
		return myWeaponLevel;
	}
	
	public int GetItemIndex()
	{
		return myItemIndex;
	}
	#endregion

	public void Set( string inWeaponName, ResourceType inResourceType, int inWeaponLevel, int inItemIndex )
	{
		myWeaponName = inWeaponName;
		myResourceType = inResourceType;
		myWeaponLevel = inWeaponLevel;
		myItemIndex = inItemIndex;
	}
	
	#region Tutorial related code
	/// <summary>
	/// Logs an error and changes nothing when Panel_Weapon is missing.
	/// </summary>
	public void TriggerWeaponPurchaseTutorial( GameObject onWeaponPurchase )
	{
		Transform weaponPanel = transform.FindChild( "Panel_Weapon" );
		if (weaponPanel != null)
		{
			UITweener myTweener = weaponPanel.GetComponent<UITweener>();
			if (myTweener != null)
			{
				myTweener.Play( true );
			}
			
			// now find all the FrontendWeaponsPurchaseButton components under this and
			// tell them about the onWeaponPurchase callback they need to invoke.
			FrontendWeaponsPurchaseButton[] buyButtonComponents = weaponPanel.GetComponentsInChildren<FrontendWeaponsPurchaseButton>();
			
			// An empty result is logged but not fatal; the loop below then does nothing.
			if (buyButtonComponents.Length < 1)
			{
				NTExtensions.LogErrorTime( "Expect Panel_Weapon to have children with FrontendWeaponsPurchaseButton on it" );
			}
			
			foreach (FrontendWeaponsPurchaseButton button in buyButtonComponents)
			{
				button.QueueWeaponPurchaseTutorialFinish( onWeaponPurchase );
			}
			
			
			// disable the draggability.
			UIDraggablePanel upTheFamilyTree = NGUITools.FindInParents<UIDraggablePanel>( weaponPanel.gameObject );
			// Without an ancestor panel the tween and button setup still happen, and only an error
			// is logged.
			if (upTheFamilyTree != null)
			{
				// disabling the draggable panel.
				upTheFamilyTree.enabled = false;
			}
			else
			{
				NTExtensions.LogErrorTime( "Expect " + gameObject.name + " to have a Draggable Panel in its ancestors" );
			}
		}
		else
		{
			NTExtensions.LogErrorTime( "Expect " + gameObject.name + " to have a child called \"Panel_Weapon\"" );
		}
	}
	#endregion
	void Awake()
	{
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
	}

	/// <summary>
	/// Paired with Unregister in OnDisable, so the mediator holds only rows that are enabled. The
	/// mediator is fetched in Awake, which runs before the first OnEnable.
	/// </summary>
	void OnEnable()
	{
		myMediator.Register( this );
	}

	void OnDisable()
	{
		myMediator.Unregister( this );
	}

}
