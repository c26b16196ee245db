/*
 * Selectable attachment button that shows a selector sprite and an ownership tick, both found by
 * name among its children. Initialise must supply the tag and parent populator before any click,
 * because OnClick lights the selector and then reports the tag and this button to the parent. If a
 * child sprite is missing, Awake logs it and the methods that would use it skip their work, except
 * SetOwned, which warns instead.
 */
using UnityEngine;

public class FrontendWeaponsAttachmentButton : MonoBehaviour, IFrontendSelectorButton
{
	private string myUniqueTag;
	private FrontendWeaponsAttachmentsPopulator myParent;
	
	private Transform selectorSpriteTrans;
	private Transform ownershipSpriteTrans;
	
	private void Awake()
	{
		selectorSpriteTrans = transform.FindChild("Sprite_SELECTOR");
		
		if (selectorSpriteTrans == null)
		{
			(gameObject.name + " is missing child Sprite_SELECTOR").LogTime();
		}
		
		ownershipSpriteTrans = transform.FindChild("Sprite_TICK");
		
		if (ownershipSpriteTrans == null)
		{
			(gameObject.name + " is missing child Sprite_TICK").LogTime();
		}
	}
	
	private void Update()
	{
	}
	
	private void OnClick()
	{
		// The selector is lit locally before the parent is told, so the parent can clear other
		// buttons' selectors without needing to show this one.
		if (selectorSpriteTrans != null)
		{
			NGUITools.SetActiveSelf(selectorSpriteTrans.gameObject, true);
		}
		
		myParent.OnSelectionClick(myUniqueTag, this);
	}
	
	public void ClearSelector()
	{
		if (selectorSpriteTrans != null)
		{
			NGUITools.SetActiveSelf(selectorSpriteTrans.gameObject, false);
		}
	}
	
	public void ShowSelector()
	{
		if (selectorSpriteTrans != null)
		{
			NGUITools.SetActiveSelf(selectorSpriteTrans.gameObject, true);
		}
	}
	
	public void SetOwned( bool isOwned )
	{
		if (ownershipSpriteTrans != null)
		{
			// Uses SetActiveSelf, which changes only the tick's own active flag and not that of
			// its children.
			NGUITools.SetActiveSelf(ownershipSpriteTrans.gameObject, isOwned);
		}
		else
		{
			"Attempting to set the ownership of a pattern before it fully initialises".LogWarningTime();
		}
	}
	
	public string GetUniqueTag()
	{
		return myUniqueTag;
	}
	
	public void Initialise(string uniqueTag, FrontendWeaponsAttachmentsPopulator parent)
	{
		myUniqueTag = uniqueTag;
		myParent = parent;
	}
}
