/*
 * Builds the attachment buttons for the weapon the mediator has selected. Start registers with the
 * mediator, and Start or OnEnable flag a rebuild. Update does the rebuild once per flag. A rebuild
 * marks the options active, replaces the children with buttons for the attachments not hidden,
 * repositions the grid and sets ownership ticks. Disabling marks the options inactive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one button per shown attachment of the selected weapon; a click selects that attachment
/// in the mediator, and the ticks follow what the player owns.
/// </summary>
public class FrontendWeaponsAttachmentsPopulator : MonoBehaviour
{
	public GameObject attachmentButtonPrefab;

	FrontendWeaponsMediator myMediator;
	bool needsGeneration = false;

	void Start()
	{
		myMediator = FrontendWeaponsMediator.GetFromCustomisationCentral();
		myMediator.Register(this);
		needsGeneration = true;
	}

	void OnEnable()
	{
		needsGeneration = true;
	}

	void OnDisable()
	{
		if (myMediator != null)
		{
			myMediator.SetOptionAttachmentsActive(false);
		}
	}

	void Update()
	{
		if (needsGeneration)
		{
			RegenerateTheGrid();
		}
	}

	void RegenerateTheGrid()
	{
		needsGeneration = false;
		myMediator.SetOptionAttachmentsActive(true);
		// Detached first, since Destroy only happens at the end of the frame.
		while (transform.childCount > 0)
		{
			GameObject goner = transform.GetChild(0).gameObject;
			goner.transform.parent = null;
			Destroy(goner);
		}
		foreach (CustomisationMgr.WeaponAttachment attachment in myMediator.GetCurrentSelectedAttachments())
		{
			if (attachment.hidden || attachment.hiddenInShop)
			{
				continue;
			}
			GameObject newElement = NGUITools.AddChild(gameObject, attachmentButtonPrefab);
			// Uses the prefab's own scale in place of whatever AddChild left.
			newElement.transform.localScale = attachmentButtonPrefab.transform.localScale;
			FrontendUtils.SetSprite(newElement.transform, "SPRITE_WEAPON_ATTACHMENT", attachment.iconName, true);
			newElement.GetComponent<FrontendWeaponsAttachmentButton>().Initialise(attachment.uniqueTag, this);
		}
		UIGrid grid = GetComponent<UIGrid>();
		if (grid != null)
		{
			// Runs after all buttons exist so the grid lays them all out.
			grid.Reposition();
		}
		RefreshOwnedStatus();
	}

	void RefreshOwnedStatus()
	{
		foreach (FrontendWeaponsAttachmentButton button in GetComponentsInChildren<FrontendWeaponsAttachmentButton>())
		{
			button.SetOwned(myMediator.IsWeaponAttachmentOwned(button.GetUniqueTag()));
		}
	}

	public void OnSelectionClick(string uniqueTag, FrontendWeaponsAttachmentButton clicked)
	{
		// Every other button loses its selector; the clicked one keeps its own state.
		foreach (FrontendWeaponsAttachmentButton button in GetComponentsInChildren<FrontendWeaponsAttachmentButton>())
		{
			if (button != clicked)
			{
				button.ClearSelector();
			}
		}
		myMediator.SetSelectedWeaponAttachment(uniqueTag);
	}

	public void OnOwnedStatusChange()
	{
		// Re-reads ownership for the existing buttons without rebuilding them.
		RefreshOwnedStatus();
	}
}
