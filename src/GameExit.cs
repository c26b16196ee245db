/*
 * Handles game exit by channel. For channel "2002" it enables a PlayMaker FSM, subscribes
 * CancelQuit to AutoCtrol's cancel-quit delegate, and asks the Android activity to "ExitGame".
 * Other channels call Application.Quit. Regaining focus sends the FSM a "fursh" event.
 */
using UnityEngine;
using MyTools;

public class GameExit : MonoBehaviour {
    public PlayMakerFSM fsm;
    // Use this for initialization
    void Start () {
        // The FSM reference is taken for every channel, so the focus handler can fire events even
        // when the FSM was not enabled here.
        fsm = GetComponent<PlayMakerFSM>();
        if (CustomisationPlayer.GetPersistentInstance().GetChanel=="2002")
        {
            fsm.enabled=true; 
            AutoCtrol.Instance.UnityCancelQuitMethod += new AutoCtrol.dodelegate(CancelQuit);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
    public void GameExitChannel()
    {
        AndroidExitMethod("ExitGame");
    }
    private void  AndroidExitMethod( string  MethodName)
    {
        if (CustomisationPlayer.GetPersistentInstance().GetChanel == "2002") {
            AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject> ("currentActivity");
            jo.Call (MethodName);
		} else {
			Application.Quit();


		}
	}
	void CancelQuit()
	{
		fsm.Fsm.Event("OnClick");
	}
	void OnDestroy()
	{
		// Removing a new delegate instance works because delegates compare equal by target and
		// method, so this removes the handler added in Start.
		AutoCtrol.Instance.UnityCancelQuitMethod -= new AutoCtrol.dodelegate(CancelQuit);
	}
	void OnApplicationFocus(bool focusbool)
	{
		if(focusbool)
		{
			if(fsm!=null)
			{
				
				fsm.Fsm.Event("fursh");
			}
		}
	}
}
