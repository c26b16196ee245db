/*
 * Debug panel drawn with Unity's immediate-mode GUI, which lays out a column of buttons on every
 * GUI pass. Each of the last seven buttons, when clicked, sends a PlayMakerFSM event whose name
 * matches its label to the FSM on this object.
 */
using UnityEngine;

public class rewardPackageTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        // These five buttons are only drawn, and their click results are ignored, so clicking them
        // does nothing.
        GUILayout.Button("tesdt1");
        GUILayout.Button("dsada");
        GUILayout.Button("dadada");
        GUILayout.Button("32222");
        GUILayout.Button("1111");
        if (GUILayout.Button("EnableM16"))
        {
            // GetComponent runs on every click, so this object must carry a PlayMakerFSM.
            this.transform.GetComponent<PlayMakerFSM>().Fsm.Event("EnableM16");
        }
        if (GUILayout.Button("MicaiVestPackage"))
        {
            this.transform.GetComponent<PlayMakerFSM>().Fsm.Event("MicaiVestPackage");
        }
        if (GUILayout.Button("stallonepackage"))
        {
            this.transform.GetComponent<PlayMakerFSM>().Fsm.Event("stallonepackage");
        }
        if (GUILayout.Button("staminaPackage"))
        {
            this.transform.GetComponent<PlayMakerFSM>().Fsm.Event("staminaPackage");
        }
        if (GUILayout.Button("jishutongguan_package"))
        {
            this.transform.GetComponent<PlayMakerFSM>().Fsm.Event("jishutongguan_package");
        }
        if (GUILayout.Button("tuhaopackage"))
        {
            this.transform.GetComponent<PlayMakerFSM>().Fsm.Event("tuhaopackage");
        }
        if (GUILayout.Button("enableSmallPackage"))
        {
            this.transform.GetComponent<PlayMakerFSM>().Fsm.Event("enableSmallPackage");
        }
    }
}
