/*
 * Lets any code open the coin failure panel through the static Display call, which sends an FSM
 * event to the most recently started panel instance. The FSM then calls Trigger, which activates
 * the panel's single child.
 */
using UnityEngine;

public class FrontendCoinFailurePanel : MonoBehaviour
{
    GameObject myChild = null;

    public PlayMakerFSM fsm = null;
    static FrontendCoinFailurePanel staticCurrentActive = null;

    public static void Display()
    {
        if(staticCurrentActive != null && staticCurrentActive.fsm != null)
        {
            staticCurrentActive.fsm.Fsm.Event("TriggerCoinFailurePanel");
           
        }
        else
        {
            NTExtensions.LogErrorTime("No active Gold Failure Panel in the scene");
           
        }
    }
    
    void Start()
    {
        // The first child is taken as the panel content even when the child count check below logs
        // an error.
        myChild = transform.GetChild(0).gameObject;
        if (transform.GetChildCount() != 1)
            NTExtensions.LogErrorTime(gameObject.name + " should have one and only one child.");
        
        // The last panel to start becomes the target of Display; OnDestroy clears it only when it
        // still points at this instance.
        staticCurrentActive = this;
    }
    
    void OnDestroy()
    {
        if (staticCurrentActive == this)
            staticCurrentActive = null;
    }
    //--FSM Event Call-ins
    void Trigger()
    {
        if (myChild != null)
        {
            NGUITools.SetActiveSelf(myChild, true);
        }
    }
    
}
