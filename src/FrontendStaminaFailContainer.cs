/*
 * Only holds a stamina-fail panel GameObject reference; no behaviour.
 */
using UnityEngine;

public class FrontendStaminaFailContainer : MonoBehaviour 
{
	public GameObject	staminaFailPanel;
	
		
}
