/*
 * Fills a grid or an infinite ribbon with one selector button per visible weapon type. It keeps
 * those buttons' labels in sync and plays a tick sound as the list scrolls. Start generates the
 * buttons and lays them out with whichever layout component is present; for a ribbon it also
 * registers with the mediator and snaps to a cell when dragging stops. Update refreshes each
 * button's labels from the mediator and compares the panel's nearest-cell position with the last
 * one to decide when to tick. Other code can read the centered weapon's tag, spring a weapon to
 * the center, or ask whether the panel has stopped moving.
 */
using UnityEngine;

public class FrontendWeaponsSelectionPopulator : MonoBehaviour
{
	public FrontendWeaponsMediator mediator;
	public GameObject uiPrefab;
	private UIDraggablePanel parentDraggable;
	public AudioClip nextTickClip;
	public float minClipRepeatTime;
	/// <summary>
	/// Panel position, in cells, at which the last tick was counted.
	/// </summary>
	private int lastPanelPosition;
	private float lastAudioPlayTime;	
	
	/// <summary>
	/// How close to a full cell the scroll must get to count as a new cell. The tick fires once the
	/// position has moved more than 1 - nearbyFraction cells.
	/// </summary>
	public float nearbyFraction = 0.1f;
	
	void Start()
	{
		// cache the parent UIDraggablePanel component; it's the responsibility of the prefabber to ensure that it's in the right place in the hierarchy. 
		parentDraggable = transform.parent.GetComponent<UIDraggablePanel>();
		if (parentDraggable == null)
		{
			NTExtensions.LogErrorTime("We expect that a selection populator has a parent with a UIDraggablePanel component.");
		}
		
		// This will be a UI grid or a UI ribbon, the idea is that we populate while we have < 6 items.
		if (transform.GetChildCount() > 0)
		{
			NTExtensions.LogErrorTime("A Grid that are populated by script shouldn't have any children at start-up");
		}
		// Each PopulateRibbon call adds every visible weapon type once, so the list repeats until
		// there are at least six cells; with 4 visible types this gives 8.
		while (transform.GetChildCount() < 6)
		{
			PopulateRibbon();
		}
		
		
		// UIGrid is checked first. Only the ribbon path registers with the mediator and installs
		// the drag-finished snap.
		if(gameObject.GetComponent<UIGrid>())
		{
				gameObject.GetComponent<UIGrid>().Reposition();
		}
		else if(gameObject.GetComponent<UIInfiniteRibbon>())
		{
			gameObject.GetComponent<UIInfiniteRibbon>().Reposition();
			mediator.SetUsingInfiniteRibbon(this);
			// Replaces any existing onDragFinished handler, so after each drag the panel springs
			// to the nearest cell.
			parentDraggable.onDragFinished = CallbackDragHasFinished;
		}
		// The starting position is floored, while later updates in Update round.
		lastPanelPosition = Mathf.FloorToInt( FrontendUtils.GetClosestPanelPosition( gameObject, parentDraggable) );	
	}
	
	void CallbackDragHasFinished()
	{
		FrontendUtils.SpringPanelToCell( gameObject, parentDraggable );	
	}
	/**
	 * Is called once per frame.  Can potentially be too noisy, but better here than on each drag callback.
	 **/
	void Update()
	{
		// step through all the buttons and update them.  
		int count = transform.GetChildCount();
		for (int i = 0; i < count; i++)
		{
			Transform child = transform.GetChild(i);
			FrontendWeaponsSelectorButton button = child.GetComponent<FrontendWeaponsSelectorButton>();
			// Every child is taken to carry a FrontendWeaponsSelectorButton whose mediator was
			// assigned by PopulateRibbon.
			bool isEquipped = button.mediator.IsWeaponEquipped( button.GetWeaponName() );
			bool isOwned = button.mediator.IsWeaponOwned( button.GetWeaponName() );
			
			UpdateButtonVisuals( child, isOwned, isEquipped, button.isComingSoon, button.displayName );
		}
		float currentDelta = FrontendUtils.GetClosestPanelPosition( gameObject, parentDraggable );
		// With nearbyFraction 0.1 and lastPanelPosition 3, a position of 3.95 or 2.05 differs by
		// more than 0.9 and ticks. lastPanelPosition then becomes 4 or 2.
		if (Mathf.Abs(currentDelta - lastPanelPosition) > 1f - nearbyFraction)
		{
			if (Time.realtimeSinceStartup >= lastAudioPlayTime + minClipRepeatTime)
			{
				NGUITools.PlaySound( nextTickClip );
				lastAudioPlayTime = Time.realtimeSinceStartup;
			}
			lastPanelPosition = Mathf.RoundToInt( currentDelta );  //sloppy
		}
	}

	/**
	 * This method allows the client to request what is the current uniquetag of the
	 * button element closest to the center of the grid. Returns true when the element is found.
	 **/
	public bool GetCenteredElementTag( out string centerTag )
	{
		// With no centered button it returns false and an empty tag.
		FrontendWeaponsSelectorButton result = FrontendUtils.GetCenteredElementTag<FrontendWeaponsSelectorButton>( gameObject );
		if (result != null)
		{
			centerTag = result.GetWeaponName();
			return true;
		}
		
		centerTag = string.Empty;
		return false;
	}

	public void MoveElementToCenter( string elementTag )
	{
		// Matching ignores case, so a lower-case request finds an upper-case tag.
		string upperElementTag = elementTag.ToUpper(); // convert once only
		FrontendUtils.SpringCellToCenter<FrontendWeaponsSelectorButton>(
			gameObject,
			parentDraggable,
			delegate ( FrontendWeaponsSelectorButton x )
			{
				return x.GetUniqueTag().ToUpper() == upperElementTag;
			}
			);
	}
	
	/// <summary>
	/// With no parent panel there is nothing to move, so it reports settled.
	/// </summary>
	public bool IsSettled()
	{
		if (parentDraggable != null)
		{
			return parentDraggable.IsSettled();
		}
		return true;
	}
	
	private void SetupButtonVisuals( GameObject newElement, string iconName, bool isOwned, bool isEquipped, bool isComingSoon )
	{
		Transform t = newElement.transform;
		Transform icon = t.FindChild( "IMG_WEAPON" );
		// IMG_WEAPON and Label_EQUIPPED must exist on the prefab; Label_COMINGSOON is optional.
		UISprite iconSprite = icon.GetComponent<UISprite>();
		iconSprite.atlas = mediator.iconAtlas;
		iconSprite.spriteName = iconName;
		Transform equipped = t.FindChild( "Label_EQUIPPED" );
		NGUITools.SetActive( equipped.gameObject, isEquipped );
		Transform comingSoonLabel = t.FindChild("Label_COMINGSOON");
		if (comingSoonLabel != null)
		{
			NGUITools.SetActive( comingSoonLabel.gameObject, isComingSoon);
		}

	}
	
	private void UpdateButtonVisuals( Transform child, bool isOwned, bool isEquipped, bool isComingSoon, string visiableName )
	{
		Transform equipped = child.FindChild( "Label_EQUIPPED" );
		// This runs for every button each frame. The equipped label is toggled only when its state
		// differs, while the coming-soon and name labels are rewritten every time.
		if (NGUITools.GetActive( equipped.gameObject ) != isEquipped)
		{
			NGUITools.SetActive( equipped.gameObject, isEquipped );
		}
		
		Transform comingSoonLabel = child.FindChild("Label_COMINGSOON");
		if (comingSoonLabel != null)
		{
			NGUITools.SetActive( comingSoonLabel.gameObject, isComingSoon);
		}		
		
		Transform nameLabel = child.FindChild("Label_NAME");
		if (nameLabel != null)
		{
			UILabel	nlcmp = nameLabel.GetComponent<UILabel>();
			nlcmp.text = visiableName;
			nlcmp.MarkAsChanged();
		}
	}
	
	#region Content generation
	/// <summary>
	/// Appends one button per non-hidden weapon type, in the manager's order, without clearing
	/// existing children.
	/// </summary>
	void PopulateRibbon()
	{
		CustomisationMgr mgr = mediator.GetCustomisationMgr();
		
		foreach (CustomisationMgr.WeaponType weaponType in mgr.allWeaponTypes)
		{
			if (weaponType.hidden)
			{
				continue;
			}
			
			GameObject newElement = NGUITools.AddChild( gameObject, uiPrefab );
			newElement.transform.localScale = uiPrefab.transform.localScale;

			FrontendWeaponsSelectorButton button = newElement.GetComponent<FrontendWeaponsSelectorButton>();
			button.mediator = mediator;
			button.SetWeaponName( weaponType.uniqueTag );
			button.isComingSoon = weaponType.comingSoon;
			// The display name is localised once here; Update copies it onto Label_NAME each
			// frame.
			button.displayName = Localization.instance.Get(weaponType.buttonLocalisationKey);
			SetupButtonVisuals( newElement, weaponType.iconName, mediator.IsWeaponOwned( weaponType.uniqueTag), mediator.IsWeaponEquipped( weaponType.uniqueTag), weaponType.comingSoon);
		}
	}
	#endregion
}
