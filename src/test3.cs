using UnityEngine;

public class test3 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// T pauses by setting timeScale to 0; Q restores normal speed.
		if(Input.GetKeyDown(KeyCode.T)){
			Time.timeScale=0f;
			}
		if(Input.GetKeyDown(KeyCode.Q)){
			Time.timeScale=1f;
		}
	}
}
