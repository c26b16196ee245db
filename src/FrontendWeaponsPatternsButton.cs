/*
 * A pattern button in the patterns ribbon that shows two child sprites, a selector highlight and
 * an ownership tick. Awake looks up both children by name and logs when either is absent; after
 * that the show and hide methods do nothing for a missing child. Initialise must run before any
 * click, because a click asks the parent populator to spring this button's tag to the center.
 */
using UnityEngine;

public class FrontendWeaponsPatternsButton : MonoBehaviour, IFrontendSelectorButton
{
	private string myUniqueTag;
	private FrontendWeaponsPatternsPopulator myParent;
	// for selection feedback.
	private	Transform 	selectorSpriteTrans;
	private	Transform	ownershipSpriteTrans;
	
	
	// Use this for initialization
	void Awake()
	{
		selectorSpriteTrans = transform.FindChild( "Sprite_SELECTOR" );
		if (selectorSpriteTrans == null)
		{
			NTExtensions.LogTime( gameObject.name + " is missing child Sprite_SELECTOR" );
		}
		
		ownershipSpriteTrans = transform.FindChild( "Sprite_TICK" );
		if (ownershipSpriteTrans == null)
		{
			NTExtensions.LogTime( gameObject.name + " is missing child Sprite_TICK" );
		}		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Returns true only when the highlight was actually shown, so the populator records this
	/// button as its current center only if it can later clear it.
	/// </summary>
	public bool SetSelector()
	{
		if (selectorSpriteTrans != null)
		{
			NGUITools.SetActiveSelf( selectorSpriteTrans.gameObject, true );
			return true;
		}

		return false;
	}
	
	public void ClearSelector()
	{
		if (selectorSpriteTrans != null)
		{
			NGUITools.SetActiveSelf( selectorSpriteTrans.gameObject, false );
		}
	}


	public void SetOwned( bool isOwned )
	{
		if (ownershipSpriteTrans != null)
		{
			NGUITools.SetActiveSelf( ownershipSpriteTrans.gameObject, isOwned);
		}
		else
		{
			// Reached when Awake found no Sprite_TICK child, or when this runs before Awake has
			// looked it up.
			NTExtensions.LogWarningTime( "Attempting to set the ownership of a pattern before it fully initialises" );
		}
	}
	
	#region IFrontendSelectorButton implementation
	public string GetUniqueTag ()
	{
		return myUniqueTag;
	}
	#endregion

	#region Public interface	
	public void Initialise( string uniqueTag, FrontendWeaponsPatternsPopulator parent )
	{
		myUniqueTag = uniqueTag;
		myParent = parent;
	}

	/// <summary>
	/// Goes through the parent rather than the mediator; selection reaches the mediator only once
	/// the populator sees this button centered.
	/// </summary>
	void OnClick()
	{
		myParent.MoveToCenter( myUniqueTag );
	}
	#endregion
}
