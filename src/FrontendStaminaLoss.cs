/*
 * Shows one game mode's stamina as a filled UISprite, using current divided by max, clamped to
 * 0–1. Infinite stamina shows as full. Start subscribes to StaminaBridge.StaminaChanged and
 * OnDestroy unsubscribes, but Update also re-reads the bridge every frame. OnCommitToFight plays
 * one particle per stamina point about to be spent and lowers the local value.
 */
using UnityEngine;

public class FrontendStaminaLoss : MonoBehaviour {

	public HUDNumber			currentNumber;
	public HUDNumber			maxNumber;
	private float				moddedCurrentNumber;
	
	public ParticleSystem[] 	staminaLossParticles;
	
	private UISprite			filledSprite;
	
	public Mode					forGameMode;
	public static bool unlimitedStaminaBool = false;
	// Use this for initialization
	void Start ()
	{
		// The UISprite on this same object is required; Update writes its fillAmount every frame.
		filledSprite = this.gameObject.GetComponent<UISprite>();
		if (StaminaBridge.Instance != null)
		{
			StaminaBridge.Instance.StaminaChanged += SetModdedNumber;
			moddedCurrentNumber	=	StaminaBridge.Instance.GetCurrentStamina(forGameMode);
			
			if (CustomisationPlayer.GetPersistentInstance().GetStaminInfinity())
			{
				moddedCurrentNumber = StaminaBridge.Instance.GetMaxStamina(forGameMode);
			}
		}
	}
	
	/// <summary>
	/// Change events for other game modes are ignored.
	/// </summary>
	void	SetModdedNumber(int newValue, Mode mode)
	{
		if (forGameMode != mode) return;
		
		moddedCurrentNumber = newValue;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Setup to pull actual data from the game
		moddedCurrentNumber=StaminaBridge.Instance.GetCurrentStamina(forGameMode);
		// Infinite stamina overrides the bridge value with the maximum, so the bar reads full.
		if (CustomisationPlayer.GetPersistentInstance().GetStaminInfinity())
			moddedCurrentNumber = StaminaBridge.Instance.GetMaxStamina(forGameMode);
		
		//Change the size of sprite
		filledSprite.fillAmount = Mathf.Clamp01(moddedCurrentNumber / (float)StaminaBridge.Instance.GetMaxStamina(forGameMode));
	}
	
	/// <summary>
	/// Does nothing when the bridge says the map shouldn't take stamina or the player has infinite
	/// stamina. Endless tower levels use EndlessStaminaReduction instead of the normal amount.
	/// </summary>
	public void OnCommitToFight()
	{
		if (!StaminaBridge.Instance.ShouldTakeStaminaFromMap() || CustomisationPlayer.GetPersistentInstance().GetStaminInfinity()) return;
		
		bool isEndless = LevelManager.Instance.LastTowerVisitedLevel.IsEndless;
		int staminaReduction = StaminaBridge.Instance.NormalStaminaReduction;
		if (isEndless) staminaReduction = StaminaBridge.Instance.EndlessStaminaReduction;
		
		// With too little stamina for the cost, no particles play and nothing is deducted.
		if (moddedCurrentNumber < staminaReduction) return;
		
		// The current value must be at most the number of particle slots. With 5 particles, a
		// current of 5 passes (4 < 5), while 6 logs the warning (5 >= 5).
		if (moddedCurrentNumber - 1f >= staminaLossParticles.Length)
		{
			NTExtensions.LogWarningTime("Stamina is set to more than the maximum!");
			return;
		}
		
		// Plays the topmost slots first. With current 5 and a reduction of 2, particles at indexes
		// 4 and 3 play.
		for (int i = 0; i < staminaReduction; i++)
		{
			ParticleSystem ps = staminaLossParticles[(int)moddedCurrentNumber - (i+1)];
			ps.Play();
		}
	
		if (CustomisationPlayer.GetPersistentInstance().GetStaminInfinity())
		{
			moddedCurrentNumber = StaminaBridge.Instance.GetMaxStamina(forGameMode);
			return;
		}
		
		// The static flag, shared by every instance, keeps the local value from dropping while the
		// particles still play.
		if(!unlimitedStaminaBool)
			moddedCurrentNumber -= staminaReduction;
		
	}
	
	/// <summary>
	/// After a scene load, the value is re-read from the bridge.
	/// </summary>
	private void OnLevelWasLoaded()
	{
		moddedCurrentNumber	=	StaminaBridge.Instance.GetCurrentStamina(forGameMode);
	}
	
	void	OnDestroy()
	{
		if (StaminaBridge.Instance != null)
		{
			StaminaBridge.Instance.StaminaChanged -= SetModdedNumber;
		}
	}
}
