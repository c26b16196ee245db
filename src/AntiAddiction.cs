/*
 * Shows an anti-addiction panel once the stored "playerstayminutes" reaches 180 while
 * option_setting is active and the player's result is not "AARAdult"; for adults it hides the
 * panel. Confirming hides the panel after 0.45 seconds, stops further showing, and forwards
 * OnClick to option_setting.
 */
using UnityEngine;
using System.Collections;

public class AntiAddiction : MonoBehaviour {
	
	public GameObject antiAddictionPanel;
	public GameObject option_setting;	
	public CustomisationPlayer customisationplayer;
	private bool isshowadd;
	
	void Starts()
	{
		isshowadd = false;
		if(customisationplayer == null)
		{
			customisationplayer = CustomisationPlayer.GetPersistentInstance();
		}
	}
	
	void OnEnable()
	{
	}
	
	void UpdateAdd()
	{
		if(!isshowadd)
		{
			// The threshold is inclusive: 180 minutes shows the panel, 179 does not.
			if ((PlayerPrefs.GetInt ("playerstayminutes") >= 180) && option_setting.activeInHierarchy) {
				if (customisationplayer.getsetmAntiAddictionResult != "AARAdult") {
					if (!antiAddictionPanel.activeInHierarchy) {
						antiAddictionPanel.SetActive(true);
					}
				} 
				else {
					if (antiAddictionPanel.activeInHierarchy) {
						antiAddictionPanel.SetActive(false);
					}
				}
			}
		}
	}
	
	public void BackAntiAddiPanel()
	{
	}
	
	IEnumerator WaitBack()
	{
		yield return new WaitForSeconds(0.45f);
		antiAddictionPanel.SetActive(false);
	}
	
	public void ConfirmAntiAddiPanel()
	{
		StartCoroutine(WaitConfirm());
	}
	
	IEnumerator WaitConfirm()
	{
		yield return new WaitForSeconds(0.45f);
		antiAddictionPanel.SetActive(false);
		// Once set, UpdateAdd does nothing for the rest of this component's life.
		isshowadd = true;
		option_setting.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
	}
}
