/*
 * Lets other code open the gold failure panel through the static Display, which sends an FSM event
 * to the registered instance. Start registers the instance and its single child. OnDestroy clears
 * the registration only if it still refers to this instance.
 */
using UnityEngine;

public class FrontendGoldFailurePanel : MonoBehaviour
{
	private GameObject myChild;
	public PlayMakerFSM fsm;

	/// <summary>
	/// The instance whose Start ran last; when several panels exist, the newest one receives
	/// Display.
	/// </summary>
	private static FrontendGoldFailurePanel staticCurrentActive = null;
	///<remarks>
	/// Triggered from an outside source.
	///</remarks>
	public static void Display()
	{
		if (staticCurrentActive != null && staticCurrentActive.fsm != null)
		{
			staticCurrentActive.fsm.Fsm.Event("TriggerGoldFailurePanel");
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

	void Trigger()
	{
		if (this.myChild != null)
		{
			NGUITools.SetActiveSelf(this.myChild, true);
		}
	}
}
