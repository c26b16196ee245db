/*
 * Decides whether the weapon button and its related HUD controls are shown and respond to presses.
 * The decision depends on the equipped weapon's state, barricade events, tutorial state and level
 * type. Start sets the initial visibility and subscribes to barricade events, which switch
 * m_DesiredActiveFlag. LateUpdate re-derives the whole state each frame, with one branch for
 * endless levels and one for all others. The first four ChildenItems entries are addressed
 * directly: indices 0–2 as a group and index 3 on its own.
 */
using UnityEngine;


[AddComponentMenu("HUD/Weapon/Visibility")]
public class HUDWeaponVisibility : MonoBehaviour
{
	private CustomisationPlayer m_CustomisationPlayer;
	/// <summary>
	/// True while a weapon is equipped and no barricade flow is running.
	/// </summary>
	private bool m_DesiredActiveFlag;
	/// <summary>
	/// Recomputed in LateUpdate only when both button components exist; false during any tutorial
	/// other than the weapon tutorial.
	/// </summary>
	private bool tutorialDesiredActiveFlag;
	private UIButtonScale buttonScale;
	private UIButtonSound buttonSound;
	public GameObject[] ChildenItems;
	public bool IfslowWeaponTutorial;
	public GameObject UnityInGameControlFather;

	
	
	/// <summary>
	/// Sets IfslowWeaponTutorial, which LateUpdate reads to force the restricted control layout.
	/// </summary>
	void changeValue(bool value)
	{
		IfslowWeaponTutorial = value;
	}

	/// <summary>
	/// Disables the collider on every child except the one named "Button_strong", so only that
	/// button keeps taking touches.
	/// </summary>
	void HideUseFourAbilities()
	{
		for (int i=0;i<ChildenItems.Length;i++)
		{
			if (ChildenItems[i].transform.name == "Button_strong")
			{
				continue;
			}
			ChildenItems[i].GetComponent<BoxCollider>().enabled = false;
			
		}
	}
	void ShowUseFourAbilities()
	{
		for (int i=0;i<ChildenItems.Length;i++)
		{
			ChildenItems[i].GetComponent<BoxCollider>().enabled = true;
		}
	}
	/// <summary>
	/// Uses the same test that LateUpdate uses to enable button scale and sound; it returns false
	/// before Start has run.
	/// </summary>
	public bool reference_CanWeaponBeUsed
	{
		get
		{
			if(m_CustomisationPlayer == null)
				return false;
			
			if(m_DesiredActiveFlag && m_CustomisationPlayer.HasEquippedWeapon() 
			   && !m_CustomisationPlayer.IsEquippedWeaponOnCooldown 
			   && m_CustomisationPlayer.HasEquippedWeaponAmmo() 
			   && m_CustomisationPlayer.CanEquippedWeaponBeUsed() && tutorialDesiredActiveFlag)
				return true;
			
			return false;
		}
	}

	private void Start()
	{
		IfslowWeaponTutorial = false;
		m_CustomisationPlayer = CustomisationPlayer.GetPersistentInstance();
		m_DesiredActiveFlag = m_CustomisationPlayer.HasEquippedWeapon();
		buttonScale = gameObject.GetComponent<UIButtonScale>();
		buttonSound = gameObject.GetComponent<UIButtonSound>();
		// Deactivating the object stops LateUpdate, but the static barricade subscriptions still
		// fire, which is how BarricadeDeactivate can show it again.
		gameObject.SetActive(m_DesiredActiveFlag);
		UnityInGameControlFather.SetActive(m_DesiredActiveFlag);

		if(TutorialManager.Instance.IsWeaponTutorialActiveNow)
		{
			gameObject.SetActive(false);

		}
		
		// Need to know if we hit a stack to disable the weapon icon
		BarricadeFlow.BarricadeFlowStarted += BarricadeActivate;
		BarricadeFlow.BarricadeFlowStopped += BarricadeDeactivate;

		// In endless levels the control parent is shown even without an equipped weapon.
		if(LevelManager.Instance.CurrentLevelType == LevelType.Endless)
		{
			UnityInGameControlFather.SetActive(true);
		}
	}
	
	private void OnDestroy()
	{
		BarricadeFlow.BarricadeFlowStarted -= BarricadeActivate;
		BarricadeFlow.BarricadeFlowStopped -= BarricadeDeactivate;
	}

	private void LateUpdate()
	{
       
		if(buttonScale != null && buttonSound != null)
		{	
			tutorialDesiredActiveFlag = !TutorialManager.Instance.IsTutorialActiveNow;
				
			// The weapon tutorial itself does not block the weapon.
			if(TutorialManager.Instance.IsWeaponTutorialActiveNow)
				tutorialDesiredActiveFlag = true;

			if(m_DesiredActiveFlag && m_CustomisationPlayer.HasEquippedWeapon() 
			   && !m_CustomisationPlayer.IsEquippedWeaponOnCooldown 
			   && m_CustomisationPlayer.HasEquippedWeaponAmmo() 
			   && m_CustomisationPlayer.CanEquippedWeaponBeUsed() 
			   && tutorialDesiredActiveFlag)
			{
				buttonScale.enabled = true;
				buttonSound.enabled = true;
			}
			else
			{
				buttonScale.enabled = false;
				buttonSound.enabled = false;
			}
		}
		
		if(LevelManager.Instance.CurrentLevelType != LevelType.Endless)
        {
			if(TutorialManager.Instance != null)
			{
				if(!tutorialDesiredActiveFlag)
				{
					gameObject.SetActive(false);
					
					if(!TutorialManager.Instance.IfUnityADDTutorial)
					{
						UnityInGameControlFather.SetActive(false);
					}
				}
			}
			
			// Whatever the tutorial check above did, the object ends the frame matching
			// m_DesiredActiveFlag; only the control parent change from that check can persist.
			gameObject.SetActive(m_DesiredActiveFlag);
			// Index 3 is hidden in three cases: the weapon is off cooldown outside the slow-weapon
			// tutorial, the add-damage tutorial is running, or the slow-weapon tutorial is
			// incomplete and the first twenty minutes are not completed.
			if((!m_CustomisationPlayer.IsEquippedWeaponOnCooldown && !IfslowWeaponTutorial) 
			   || TutorialManager.Instance.IsAddDamageTutorial 
			   || (!m_CustomisationPlayer.ifCompleteTutorialSlowWeaponTime && !LevelProgressionData.Instance.IsFirstTwentyMinutesCompleted()))
			{
				ChildenItems[3].gameObject.SetActive(false);
			}
			else
			{
				ChildenItems[3].gameObject.SetActive(true);
			}
			
			if(TutorialManager.Instance.IsWeaponTutorialActiveNow && !m_CustomisationPlayer.IsEquippedWeaponOnCooldown)
			{
				UnityInGameControlFather.SetActive(false);
			}
			else
			{
				UnityInGameControlFather.SetActive(m_DesiredActiveFlag);
			}
			
			// The local player must carry a WeaponSelectionMode, since its result is used without
			// a null check.
			WeaponSelectionMode weaponMode = (PlayerController.LocalPlayer).GetComponent<WeaponSelectionMode>();
			
			if(weaponMode.Active)
			{
				UnityInGameControlFather.SetActive(false);
			}
			
			// Any tutorial can change the state for these children objects
			if(m_CustomisationPlayer.IsPlayerInvincible() || (!m_CustomisationPlayer.ifcompleteTutorialAddDamage 
					&& !LevelProgressionData.Instance.IsFirstTwentyMinutesCompleted() || IfslowWeaponTutorial ))
			{
				for (int i=0;i<3;i++)
				{
					ChildenItems[i].SetActive(false);
				}
				ChildenItems[3].SetActive(true);
			}
			else
			{
				// Every child is restored only when index 0 is hidden, so after the restricted
				// layout the SetActive calls happen once rather than every frame.
				if(!ChildenItems[0].active)
				{
					for (int i=0;i<ChildenItems.Length;i++)
					{
						ChildenItems[i].SetActive(true);
					}
				}
			}
		}

		if(LevelManager.Instance.CurrentLevelType == LevelType.Endless)
		{
			(UnityInGameControlFather.transform.parent).gameObject.SetActive(true);

			if(m_CustomisationPlayer.IsPlayerInvincible() || !tutorialDesiredActiveFlag)
			{
				UnityInGameControlFather.SetActive(false);
			}
			else
			{
				UnityInGameControlFather.SetActive(true);

				// Indices 0–2 are enabled, then index 0 is hidden again, leaving 1 and 2 visible.
				for (int i=0;i<3;i++)
				{
					ChildenItems[i].SetActive(true);
				}
				ChildenItems[0].SetActive(false);
			}

			// In endless levels, index 3 simply tracks whether the weapon is on cooldown.
			if(!m_CustomisationPlayer.IsEquippedWeaponOnCooldown )
			{
				ChildenItems[3].gameObject.SetActive(false);
			}
			else
			{
				ChildenItems[3].gameObject.SetActive(true);
			}
		}
	}
	
	private void BarricadeActivate()
	{
		// Only the flag is cleared here; the object hides itself on the next LateUpdate outside
		// endless levels.
		m_DesiredActiveFlag = false;
	}
	
	private void BarricadeDeactivate()
	{
		// The object is activated directly here, because LateUpdate does not run while it is
		// inactive.
		m_DesiredActiveFlag = m_CustomisationPlayer.HasEquippedWeapon();
		gameObject.SetActive(m_DesiredActiveFlag);

		UnityInGameControlFather.SetActive(m_DesiredActiveFlag);
	}
}
