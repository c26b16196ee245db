/*
 * Lets outside code show the IAP success panel with an amount text through the static Display.
 * Display writes the text into the Label_AMOUNT label found in Start, then fires the FSM event.
 * Start also registers the instance for Display, and OnDestroy clears that registration only if it
 * still refers to this instance.
 */
using UnityEngine;

public class FrontendIAPPurchaseSuccessPanel : MonoBehaviour
{
	private GameObject myChild;
	[HideInInspector]
	public UILabel myItemLabel;
	public PlayMakerFSM fsm;

	private static FrontendIAPPurchaseSuccessPanel staticCurrentActive = null;
	///<remarks>
	/// Triggered from an outside source.
	///</remarks>
	public static void Display(string fundsAdded)
	{
		if (staticCurrentActive != null && staticCurrentActive.fsm != null)
		{
			// A missing label is skipped, and the FSM event still fires with the old text.
			if (staticCurrentActive.myItemLabel != null)
			{
				staticCurrentActive.myItemLabel.text = fundsAdded;
				staticCurrentActive.myItemLabel.MarkAsChanged();
			}

			staticCurrentActive.fsm.Fsm.Event("TriggerIAPPurchaseSuccessPanel");
		}
		else
		{
			NTExtensions.LogErrorTime("No active Gold Failure Panel in the scene");
		}
	}

	void Start()
	{
		myChild = transform.GetChild(0).gameObject;
		if (transform.GetChildCount() != 1)
		{
			NTExtensions.LogErrorTime(this.gameObject.name + " should have one and only one child.");
		}

		if (myChild != null)
		{
			// Searches only the direct children of the first child, not deeper levels.
			Transform child = myChild.transform.FindChild("Label_AMOUNT");
			if (child != null)
			{
				 myItemLabel = child.GetComponent<UILabel>();
				if (myItemLabel == null)
				{
					NTExtensions.LogErrorTime(child.name + " should have a UILabel component.");
				}
			}
			else
			{
				NTExtensions.LogErrorTime(myChild.name + " should have a child called \"Label_AMOUNT\"");
			}
		}

		staticCurrentActive = this;
	}

	void OnDestroy()
	{
		if (staticCurrentActive == this)
		{
			staticCurrentActive = null;
		}
	}

	/// <summary>
	/// Activates the child and writes the amount; it does nothing when no child was stored.
	/// </summary>
	void Trigger(string fundsAdded)
	{
		if (this.myChild != null)
		{
			NGUITools.SetActiveSelf(this.myChild, true);
			if (myItemLabel != null)
			{
				myItemLabel.text = fundsAdded;
				myItemLabel.MarkAsChanged();
			}
		}
	}
}
