/*
 * Builds and runs the weapon-pattern ribbon. It fills its transform with one button per visible
 * pattern from the mediator, repeating the list until the ribbon has enough cells. Each frame it
 * reports the centered button's tag to the mediator as the selected pattern. Regeneration is
 * deferred to Update through a flag set in Start and OnEnable, so the grid is rebuilt on the frame
 * after the panel appears. It also moves a selector highlight to the centered button and plays a
 * throttled tick on each change of center. Equipped and owned markers are refreshed when the
 * mediator reports status changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrontendWeaponsPatternsPopulator : MonoBehaviour 
{
	public GameObject patternButtonPrefab;
	FrontendWeaponsMediator myMediator;
	UIInfiniteRibbon myRibbon;
	UICenterOnChild myCenterOnChild;			
	UIDraggablePanel myParentDraggable;
	
	/// <summary>
	/// Set by Start and OnEnable and cleared at the top of RegenerateTheGrid, so each rebuild
	/// happens once, inside Update.
	/// </summary>
	bool needsGeneration = false;
	FrontendWeaponsPatternsButton currentCenter;
	public AudioClip nextTickClip;
	public float minClipRepeatTime;
	
	/// <summary>
	/// Real time of the last tick, compared against minClipRepeatTime to throttle the sound.
	/// </summary>
	private float lastAudioPlayTime;
	
	// Use this for initialization
	void Start ()
	{
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		myMediator.Register( this );

		myRibbon = GetComponent<UIInfiniteRibbon>();
		myCenterOnChild = GetComponent<UICenterOnChild>();
		myParentDraggable = transform.parent.GetComponent<UIDraggablePanel>();
		
		needsGeneration = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (needsGeneration)
		{
			RegenerateTheGrid();
		}
		
		// Looked up every frame. While a button is centered its tag is pushed to the mediator each
		// frame, not only when the center changes.
		FrontendWeaponsPatternsButton current = FrontendUtils.GetCenteredElementTag<FrontendWeaponsPatternsButton>( gameObject );
		if (current != null)
		{
			myMediator.SetSelectedWeaponPattern( current.GetUniqueTag() );
			if (current != currentCenter)
			{
				if (currentCenter != null)
				{
					currentCenter.ClearSelector();
				}
				
				if (current.SetSelector())
				{
					currentCenter = current;
				}
				// Ticks at most once per minClipRepeatTime seconds of real time. With
				// minClipRepeatTime 0.2 and a change at 10.0, another change at 10.1 is silent and
				// one at 10.25 plays.
				if (Time.realtimeSinceStartup >= lastAudioPlayTime + minClipRepeatTime)
				{
					NGUITools.PlaySound( nextTickClip );
					lastAudioPlayTime = Time.realtimeSinceStartup;
				}
			}
		}
	}
	
	void OnEnable()
	{
		// Forgets the old center, whose button is destroyed during the coming rebuild.
		needsGeneration = true;
		currentCenter = null;
	}
	
	void OnDisable()
	{
		myMediator.SetOptionPatternsActive( false );
	}
	
	void RegenerateTheGrid()
	{
		needsGeneration = false; // don't want to trigger drag events while we're creating the list.  Bad things happen, iOS BAD.
		myMediator.SetOptionPatternsActive( true );
		// remove any old ones.  
		while (transform.GetChildCount() > 0)
		{
			GameObject goner = transform.GetChild(0).gameObject;
			// Unparenting first matters because Destroy only takes effect at the end of the frame.
			// Without it GetChildCount would not drop and this loop would not end.
			goner.transform.parent = null;
			GameObject.Destroy( goner );
		}
		
		// force [parent] background to align.  don't call our Reposition() this time
		myParentDraggable.ResetPosition();
		
		List<CustomisationMgr.WeaponPattern> patterns = myMediator.GetCurrentSelectedPatterns();
		
		// Repeats the visible pattern list until there are at least 11 children. With 4 visible
		// patterns the passes give 4, 8, then 12 children.
		while (transform.GetChildCount() < 11)
		{
			int countBefore = transform.GetChildCount();
			foreach (CustomisationMgr.WeaponPattern pattern in patterns)
			{
				if (pattern.hidden)
				{
					continue;
				}
				
				GameObject newElement = NGUITools.AddChild( gameObject, patternButtonPrefab );
				Transform newTransform = newElement.transform;
				newTransform.localScale = patternButtonPrefab.transform.localScale;

				FrontendUtils.SetSprite( newTransform, "SPRITE_WEAPON_PATTERN", pattern.buttonSprite, true );

				FrontendWeaponsPatternsButton newButton = newTransform.GetComponent<FrontendWeaponsPatternsButton>();
				newButton.Initialise( pattern.uniqueTag, this );
			}
			// A pass that adds nothing, from an empty list or one whose patterns are all hidden,
			// ends the fill.
			if (transform.GetChildCount() == countBefore)
			{
				break;
			}
		}

		// Lays out the new cells, snaps the panel back, and recenters at once, then marks equipped
		// and owned state on every cell.
		myRibbon.Reposition();
		myParentDraggable.ResetPosition();
		myCenterOnChild.Recenter( true );
		RefreshEquippedStatus();
		RefreshOwnedStatus();

	}
	
	#region Response to item status change
	void RefreshEquippedStatus()
	{
		int count = transform.GetChildCount();
		for (int i = 0; i < count; i++)
		{
			Transform child = transform.GetChild(i);
			FrontendWeaponsPatternsButton button = child.GetComponent<FrontendWeaponsPatternsButton>();
			
			// Cells without this child are skipped. Equipped state is looked up by tag, so
			// repeated copies of one pattern all show the same state.
			Transform equippedElement = child.FindChild( "SPRITE_WEAPON_PATTERN_EQUIPPED" );
			if (equippedElement != null)
			{
				NGUITools.SetActive( equippedElement.gameObject, myMediator.IsWeaponPatternEquipped( button.GetUniqueTag() ) );
			}
		}
	}

	void RefreshOwnedStatus()
	{
		int count = transform.GetChildCount();
		for (int i = 0; i < count; i++)
		{
			Transform child = transform.GetChild(i);
			FrontendWeaponsPatternsButton button = child.GetComponent<FrontendWeaponsPatternsButton>();
			button.SetOwned( myMediator.IsWeaponPatternOwned( button.GetUniqueTag()) );
		}
	}

	public void OnEquippedStatusChange()
	{
		RefreshEquippedStatus();
	}

	public void OnOwnedStatusChange()
	{
		RefreshOwnedStatus();
		RefreshEquippedStatus();
	}
	#endregion

	/// <summary>
	/// Springs the ribbon, through the parent draggable panel, toward a cell whose tag equals
	/// elementTag exactly, case included.
	/// </summary>
	public void MoveToCenter( string elementTag )
	{
		FrontendUtils.SpringCellToCenter<FrontendWeaponsPatternsButton>(
			gameObject,
			myParentDraggable,
			delegate ( FrontendWeaponsPatternsButton x )
			{
				return x.GetUniqueTag() == elementTag;
			}
			);
		
	}
}
