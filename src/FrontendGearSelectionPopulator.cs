/*
 * Fills a grid or infinite ribbon with one button per non-hidden gear item of the chosen type. It
 * then keeps each button's equipped and coming-soon labels in step with the mediator, and plays a
 * tick as the scroll panel passes cells. Start builds the children from the mediator's
 * CustomisationMgr and repositions the layout. In ribbon mode it also registers itself with the
 * mediator and snaps the panel to a cell when dragging ends. Other code reads or drives the panel
 * through GetCenteredElementTag, MoveElementToCenter, ForceSpringPanelToFinish and IsSettled.
 */
using UnityEngine;

public class FrontendGearSelectionPopulator : MonoBehaviour
{
	public FrontendGearMediator mediator;
	public GameObject uiPrefab;
	/// <summary>
	/// The gear type passed to GetAllGearOfType; in ribbon mode the mediator receives the same
	/// value.
	/// </summary>
	public CustomisationPlayer.GearType populatedGearTypes;
	/// <summary>
	/// Found on the parent in Start. Its position drives both the tick sound and snapping.
	/// </summary>
	private UIDraggablePanel parentDraggable;

	public AudioClip nextTickClip;
	public float minClipRepeatTime;
	/// <summary>
	/// Sets how close to a full cell the panel must move before a tick counts. With 0.1, a change
	/// above 0.9 of a cell position fires.
	/// </summary>
	public float nearbyFraction = 0.1f;
	/// <summary>
	/// Panel position, in cell units, at the last tick. It is set in Start and rounded after each
	/// tick.
	/// </summary>
	private int lastPanelPosition;
	private float lastAudioPlayTime;

	// Use this for initialization
	void Start()
	{
		// A missing component only logs an error; Start carries on.
		parentDraggable = transform.parent.GetComponent<UIDraggablePanel>();
		if (parentDraggable == null)
		{
			NTExtensions.LogErrorTime("We expect that a selection populator has a parent with a UIDraggablePanel component.");
		}

		// Update walks every child as a gear button, so pre-existing children would be handled as
		// buttons too.
		if (this.transform.GetChildCount() > 0)
		{
			NTExtensions.LogErrorTime("A Grid that are populated by script shouldn't have any children at start-up");
		}
		CustomisationMgr cmgr = mediator.GetCustomisationMgr();

		System.Collections.Generic.List<CustomisationMgr.GearItem> gearList = cmgr.GetAllGearOfType(populatedGearTypes);
		if (gearList.Count == 0)
		{
			NTExtensions.LogErrorTime("There is no gear to populate with");
		}

		foreach (CustomisationMgr.GearItem gear in gearList)
		{
			// Hidden items get no button, so the child count can be lower than gearList.Count.
			if (gear.hidden)
			{
				continue;
			}

			GameObject newChild = NGUITools.AddChild(this.gameObject, this.uiPrefab);
			// Copies the prefab's own scale onto the new child.
			newChild.transform.localScale = this.uiPrefab.transform.localScale;
			FrontendGearSelectorButton gearButton = newChild.GetComponent<FrontendGearSelectorButton>();
			gearButton.mediator = this.mediator;
			gearButton.uniqueTag = gear.uniqueTag;
			gearButton.isComingSoon = gear.comingSoon;

			// The vest level-one button receives an extra FSM event, but only when it carries a
			// PlayMakerFSM.
			if (gearButton.uniqueTag == "VEST_LVL_1" && newChild.GetComponent<PlayMakerFSM>() != null)
			{
				newChild.GetComponent<PlayMakerFSM>().Fsm.SendEventToFsmOnGameObject(newChild, "FSM", "setUpTutorialGameObjcet");
			}

			// The prefab must contain children named IMG_WEAPON, Label_NAME and Label_EQUIPPED;
			// only Label_COMINGSOON is optional.
			Transform iconTransform = newChild.transform.FindChild("IMG_WEAPON");
			UISprite sprite = iconTransform.GetComponent<UISprite>();
			sprite.atlas = this.mediator.iconAtlas;
			sprite.spriteName = gear.iconName;

			Transform nameTransform = newChild.transform.FindChild("Label_NAME");
			UILabel nameLabel = nameTransform.GetComponent<UILabel>();
			nameLabel.text = gear.name;
			nameLabel.MarkAsChanged();

			Transform equippedTransform = newChild.transform.FindChild("Label_EQUIPPED");
			NGUITools.SetActive(equippedTransform.gameObject, this.mediator.IsGearEquipped(gear.uniqueTag));

			Transform comingSoonTransform = newChild.transform.FindChild("Label_COMINGSOON");
			if (comingSoonTransform != null)
			{
				NGUITools.SetActive(comingSoonTransform.gameObject, gear.comingSoon);
			}
		}

		// Commit the changes! Reposition!
		if ((bool)this.gameObject.GetComponent<UIGrid>())
		{
			// A UIGrid takes precedence, and the ribbon path runs only when no grid is present.
			// With neither component, the children are not repositioned.
			this.gameObject.GetComponent<UIGrid>().Reposition();
		}
		else if ((bool)this.gameObject.GetComponent<UIInfiniteRibbon>())
		{
			this.gameObject.GetComponent<UIInfiniteRibbon>().Reposition();
			// Only ribbon mode registers this populator with the mediator and hooks the
			// drag-finished snap.
			this.mediator.SetUsingInfiniteRibbon(this, this.populatedGearTypes);

			// Also, we need to subscribe for the end-drag event
			parentDraggable.onDragFinished = CallbackDragHasFinished;
		}

		// Floored, so a starting position of 2.4 records cell 2.
		this.lastPanelPosition = Mathf.FloorToInt(FrontendUtils.GetClosestPanelPosition(this.gameObject, this.parentDraggable));
	}

	void CallbackDragHasFinished()
	{
		// Snaps the panel onto a cell once the user releases a drag.
		FrontendUtils.SpringPanelToCell(this.gameObject, this.parentDraggable);
	}

	// Update is called once per frame
	void Update()
	{
		// Every child is treated as a FrontendGearSelectorButton with a Label_EQUIPPED child.
		int totalChildCount = this.transform.GetChildCount();
		for (int i = 0; i < totalChildCount; i++)
		{
			Transform childT = this.transform.GetChild(i);
			FrontendGearSelectorButton gearButton = childT.GetComponent<FrontendGearSelectorButton>();

			Transform equippedTransform = childT.FindChild("Label_EQUIPPED");
			bool childItemEquiped = gearButton.mediator.IsGearEquipped(gearButton.uniqueTag);
			// Toggles the label only when its state differs from the mediator's answer.
			if (NGUITools.GetActive(equippedTransform.gameObject) != childItemEquiped)
			{
				NGUITools.SetActive(equippedTransform.gameObject, childItemEquiped);
			}

			Transform comingSoonTransform = childT.FindChild("Label_COMINGSOON");
			if (comingSoonTransform != null)
			{
				// Unlike the equipped label, this is set every frame without comparing.
				NGUITools.SetActive(comingSoonTransform.gameObject, gearButton.isComingSoon);
			}
		}

		float currentPanelPosition = FrontendUtils.GetClosestPanelPosition(this.gameObject, this.parentDraggable);
		// Example: with lastPanelPosition 3 and nearbyFraction 0.1, a reading of 3.95 differs by
		// 0.95, which exceeds 0.9. A tick is due and lastPanelPosition becomes 4.
		if (Mathf.Abs(currentPanelPosition - lastPanelPosition) > 1.0F - nearbyFraction)
		{
			// Ticks closer together than minClipRepeatTime stay silent. The position below still
			// updates, so the same crossing is not replayed.
			if (Time.realtimeSinceStartup >= lastAudioPlayTime + minClipRepeatTime)
			{
				NGUITools.PlaySound(nextTickClip);
				lastAudioPlayTime = Time.realtimeSinceStartup;
			}

			lastPanelPosition = Mathf.RoundToInt(currentPanelPosition);
		}
	}

	/// <summary>
	/// Returns the uniqueTag of the button FrontendUtils reports at the centre, or an empty string
	/// when there is none.
	/// </summary>
	public string GetCenteredElementTag()
	{
		FrontendGearSelectorButton closestTransform = FrontendUtils.GetCenteredElementTag<FrontendGearSelectorButton>(this.gameObject);
		if (closestTransform != null)
		{
			return closestTransform.GetUniqueTag();
		}
		else
		{
			return string.Empty;
		}
	}

	public void MoveElementToCenter(string elementTag)
	{
		// Springs the panel so the button whose uniqueTag equals elementTag is centred.
		FrontendUtils.SpringCellToCenter<FrontendGearSelectorButton>(this.gameObject, this.parentDraggable, delegate(FrontendGearSelectorButton x)
		{
			return x.GetUniqueTag() == elementTag;
		});
	}


	public void ForceSpringPanelToFinish()
	{
		// Completes any running SpringPanel on the parent at once; without one, nothing happens.
		SpringPanel springPanel = this.parentDraggable.gameObject.GetComponent<SpringPanel>();
		if (springPanel != null)
		{
			springPanel.ForceComplete();
		}
	}

	public bool IsSettled()
	{
		// Reports settled when no parent draggable was found.
		if (this.parentDraggable != null)
		{
			return this.parentDraggable.IsSettled();
		}
		return true;
	}
}
