/*
 * Static Display fires the IAP purchase failure event on the registered panel's FSM. Start records
 * this instance as the registered one, along with its single child.
 */
using UnityEngine;

public class FrontendIAPPurchaseFailurePanel : MonoBehaviour
{
	private GameObject myChild;
	public PlayMakerFSM fsm;

	/// <summary>
	/// The most recently started panel, or null once it is destroyed. Display needs both it and its
	/// fsm to be set.
	/// </summary>
	private static FrontendIAPPurchaseFailurePanel staticCurrentActive = null;
	///<remarks>
	/// Triggered from an outside source.
	///</remarks>
	public static void Display()
	{
		if (staticCurrentActive != null && staticCurrentActive.fsm != null)
		{
			staticCurrentActive.fsm.Fsm.Event("TriggerIAPPurchaseFailurePanel");
		}
		else
		{
			NTExtensions.LogErrorTime("No active Gold Failure Panel in the scene");
		}
	}

	void Start()
	{
		this.myChild = this.transform.GetChild(0).gameObject;
		if (this.transform.GetChildCount() != 1)
		{
			NTExtensions.LogErrorTime(this.gameObject.name + " should have one and only one child.");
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
	/// Activates the stored child if one was found in Start.
	/// </summary>
	void Trigger()
	{
		if (this.myChild != null)
		{
			NGUITools.SetActiveSelf(this.myChild, true);
		}
	}
}
