/*
 * Waits 0.2 seconds and then clears the download-success flags on ChallengeMgr,
 * CustomisationPlayer and TutorialManager.
 */
using UnityEngine;
using System.Collections;

public class SwitchAccountCallBack : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
	
	}
	
	IEnumerator ReLoadPlayerData()
	{
		yield return new WaitForSeconds(0.2f);
		ChallengeMgr.Instance.ifsuccessDownLoad = false;
		CustomisationPlayer.GetPersistentInstance ().ifSuccessDownLoadMainString = false;
		TutorialManager.Instance.ifSuccessDownLoadTutorial = false;
	}
}
