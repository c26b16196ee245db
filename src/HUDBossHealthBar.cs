/*
 * Shows a two-layer health bar in the HUD for the CombatHealth on the same object. Start clones
 * the bossBar template under the HUD panel, finds its fill and delta sprites, and subscribes to
 * damage and death events. Each hit sets the fill sprite at once, and the delta sprite catches up
 * later. Death, or destroying this component, removes the cloned bar.
 */
using UnityEngine;

public class HUDBossHealthBar : MonoBehaviour {

	GameObject uiRoot;
	public GameObject bossBar;
	GameObject barObject;
	UISprite barFill;
	UISprite barDelta;
	CombatHealth myHealth;
	public float deltaTimeout = 0.4f; // The number of seconds before our delta bar will start depleting


	void Start () 
	{
		uiRoot = GameObject.Find("Panel_HUD_PlayerInformation");

		// Add an instance to the UI
		barObject = (GameObject)Instantiate(bossBar, bossBar.transform.position, bossBar.transform.rotation);
		barObject.transform.parent = uiRoot.transform;
		// Reparenting through transform.parent keeps world scale, which changes the local scale,
		// so it is set back to 1.
		barObject.transform.localScale = new Vector3(1,1,1);
		barObject.SetActive(true);

		Transform fillFind = barObject.transform.FindChild("FilledSprite_FILL");

		barFill = fillFind.gameObject.GetComponent<UISprite>();

		Transform deltaFind = barObject.transform.FindChild("FilledSprite_DELTA");

		barDelta = deltaFind.gameObject.GetComponent<UISprite>();

		// Register our events
		myHealth = gameObject.GetComponent<CombatHealth>();
		// Draws the starting health before any damage event arrives; the delta sprite keeps its
		// prefab fill until the first RefreshDelta.
		RefreshDisplay(myHealth, 0);
		myHealth.DamageTaken += RefreshDisplay;
		myHealth.Died += RemoveBar;
	}
	
	void Update () 
	{
	
	}
	void RefreshDisplay(CombatHealth newHealth, float damageTaken)
	{
		// Cancelling the pending call restarts the delay on each hit: with hits at 0.0 s and 0.3 s
		// and the 0.4 default, the delta bar moves once, at 0.7 s.
		CancelInvoke("RefreshDelta");
		
		float newHealthFactor = myHealth.CurrentHealthFactor;
		
		barFill.fillAmount = newHealthFactor;
		barFill.MarkAsChanged();
		
		Invoke("RefreshDelta", deltaTimeout); // Update the delta bar in the future
	}
	
	void RefreshDelta()
	{
		float newHealthFactor = myHealth.CurrentHealthFactor;
		
		barDelta.fillAmount = newHealthFactor;
		barDelta.MarkAsChanged();
	}
	
	void RemoveBar(CombatHealth newHealth)
	{
		Destroy(barObject);	
	}
	
	void OnDestroy()
	{
		// The bar may already be gone if the boss died.
		if(barObject != null)
		{
			Destroy(barObject);	
		}

		if(myHealth != null)
		{
			myHealth.DamageTaken -= RefreshDisplay;
			myHealth.Died -= RemoveBar;
		}
	}
}
