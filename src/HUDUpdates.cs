/*
 * Keeps the in-game HUD in step with level state: score, countdown, death and time-out handling,
 * and hiding during cinematics. Awake registers the player death, score and cinematic listeners.
 * Start seeds the score and, on normal levels only, starts the countdown refresh and hooks the
 * level timer through SetTimer, and OnDestroy undoes each registration. A death or a time-out
 * first enters cinematic mode.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("HUD/HUD Update")]
public class HUDUpdates : MonoBehaviour
{
	public delegate void OnHUDShowDel();

	public GameObject m_waveResults;

	private int m_iHurryTime;

	private bool m_bHurryUpTriggered;

	public GameObject hurryUpObj;

	public GameObject waveLabelObj;

	public UILabel TimeLbl;

	public GameObject TimeObject;

	public float UpdateFrequency = 1f;

	public UILabel ScoreLabel;

	public GameObject NextSectionButton;

	public UITweener[] MainTimeRanOutTweener;

	public GameObject FailTimeOutObject;

	public GameObject FailDiedObject;

	public GameObject AttemptReviveObject;

	private HUDTimeDisplayModifier m_MainTimeDisplayModifier;

	private bool waveCleared;

	public GameObject hudPanel;

	private TimeCounter currentTimer;

	private LevelTimeComponent timeComponent;

	public GameObject pauseButton;

	public OnHUDShowDel OnHUDShow;

	public PlayMakerFSM fsm;

	public GameObject unityaddReveivePanel;

	public GameObject unityaddRefillAmmoPanel;

	/// <summary>
	/// Prices the next revive from the revives already applied. Players who have not completed
	/// their first twenty minutes, or who can afford the price, get the revive panel after two
	/// seconds, and others get the purchase prompt instead. CancelInvoke keeps repeated deaths from
	/// stacking scheduled calls.
	/// </summary>
	private void OnPlayerDied(CombatHealth playerHealth)
	{
		Singleton<CinematicMode>.Instance.SetCinematicMode(true, SingletonBehaviour<LevelManager>.Instance);
		int numRevivesApplied = SingletonBehaviour<LevelManager>.Instance.NumRevivesApplied;
		string p_ItemIDInStore = "-1";
		int revivePrice = CustomisationMapData.GetPersistentInstance().GetRevivePrice(numRevivesApplied, out p_ItemIDInStore);
		bool canPurchase = CustomisationPlayer.GetPersistentInstance().CheckIfCanPurchase(revivePrice, false, false, string.Empty);
		if (!CustomisationPlayer.GetPersistentInstance().HasCompletedFirstTwentyMinutes || canPurchase)
		{
			CancelInvoke("ShowRevivePanel");
			Invoke("ShowRevivePanel", 2f);
			return;
		}
		CancelInvoke("showUnitybuyReveive");
		Invoke("showUnitybuyReveive", 2f);
	}

	private void showUnitybuyReveive()
	{
		unityaddReveivePanel.SetActive(true);
		unityaddReveivePanel.GetComponent<TweenScale>().PlayForward();
		// The description label is found by path under Panel_label, and Localize is called after
		// the key change so the text refreshes at once.
		UILocalize component = unityaddReveivePanel.transform.FindChild("Panel_label").FindChild("Label_description").GetComponent<UILocalize>();
		component.key = "BuyReveivekeyfirst";
		component.Localize();
	}

	private void doContineuPay()
	{
		AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 14, 0);
	}

	private void buyreceiveSussess()
	{
		unityaddReveivePanel.GetComponent<TweenScale>().Play(false);
	}

	/// <summary>
	/// Closes the purchase prompt and falls back to the revive panel after 0.2 seconds.
	/// </summary>
	private void returnGame()
	{
		unityaddReveivePanel.GetComponent<TweenScale>().Play(false);
		CancelInvoke("ShowRevivePanel");
		Invoke("ShowRevivePanel", 0.2f);
	}

	private void ShowRevivePanel()
	{
		if (AttemptReviveObject != null)
		{
			AttemptReviveObject.SetActive(true);
			AttemptReviveObject.GetComponent<HUDRevivePanel>().ResetTimer();
		}
	}

	/// <summary>
	/// Pauses by clicking the object named Pause, which GameObject.Find only finds while active;
	/// the cancel path unpauses before closing the panel.
	/// </summary>
	private void ShowRefillWeaponAmmoPanel()
	{
		unityaddRefillAmmoPanel.GetComponent<TweenScale>().PlayForward();
		GameObject.Find("Pause").SendMessage("OnClick");
	}

	private void CanCelRefillWeaponAmmo()
	{
		GameObject.Find("UnPause").SendMessage("OnClick");
		unityaddRefillAmmoPanel.GetComponent<TweenScale>().Play(false);
	}

	private void OnConfirmPayBuyAmmo()
	{
		AndroidStaticMethod.AndroidGoldCoinMethod("Purchase", 17, 0);
	}

	public void OnPlayerRejectRevive()
	{
	}

	/// <summary>
	/// Moves the time-up callback from the previous timer to the new active timer, so at most one
	/// timer triggers OnTimeRanOut. A null active timer leaves none registered but still stores the
	/// component.
	/// </summary>
	public void SetTimer(LevelTimeComponent timeComponent)
	{
		if (currentTimer != null)
		{
			currentTimer.UnregisterTimeUpDel(OnTimeRanOut);
		}
		currentTimer = timeComponent.ActiveTimer;
		this.timeComponent = timeComponent;
		if (currentTimer != null)
		{
			currentTimer.RegisterTimeUpDel(OnTimeRanOut);
		}
	}

	private void OnTimeRanOut()
	{
		Singleton<CinematicMode>.Instance.SetCinematicMode(true, SingletonBehaviour<LevelManager>.Instance);
		if (fsm != null)
		{
			fsm.Fsm.Event("FailTimeout");
		}
	}

	private void DoSetScore(Challenge challenge)
	{
		SetScore(SingletonBehaviour<ScoreManager>.Instance.CurrentScore);
	}

	/// <summary>
	/// Rounds down, then formats with the current culture's group separators, so 12345.7 becomes
	/// "12,345" under an English culture.
	/// </summary>
	private void SetScore(float newScore)
	{
		int score = Mathf.FloorToInt(newScore);
		ScoreLabel.text = $"{score:n0}";
	}

	/// <summary>
	/// Refreshes every UpdateFrequency seconds while the component lives. The label shows whole
	/// seconds, at least two digits and clamped at zero: 7.9 remaining gives 07, and -0.4 floors to
	/// -1 and shows 00. The display modifier receives the unclamped value, and without a label or
	/// timer the time object is hidden.
	/// </summary>
	private IEnumerator UpdateHUD()
	{
		while (true)
		{
			if (TimeObject != null)
			{
				if (TimeLbl != null && currentTimer != null)
				{
					if (!TimeObject.activeSelf)
					{
						TimeObject.SetActive(true);
					}
					int secondsRemaining = Mathf.FloorToInt(currentTimer.GetTimeRemaining());
					TimeLbl.text = Mathf.Max(secondsRemaining, 0).ToString("D2");
					if ((bool)m_MainTimeDisplayModifier)
					{
						m_MainTimeDisplayModifier.SetTimeLeft(Mathf.FloorToInt(secondsRemaining));
					}
				}
				else
				{
					TimeObject.SetActive(false);
				}
			}
			yield return new WaitForSeconds(UpdateFrequency);
		}
	}

	/// <summary>
	/// Score and cinematic listeners are attached in Awake so that events raised before Start
	/// already reach this HUD.
	/// </summary>
	private void Awake()
	{
		PlayerController.AddLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
		RegisterScoreManagerCallbacks();
		RegisterCinematicModeCallbacks();
		m_bHurryUpTriggered = true;
	}

	private void Start()
	{
		SetScore(SingletonBehaviour<ScoreManager>.Instance.CurrentScore);
		// When the level timer is disabled, the label's parent is hidden while the time-up
		// callback stays registered.
		if (SingletonBehaviour<LevelManager>.Instance.CurrentLevelType == LevelType.Normal)
		{
			StartCoroutine(UpdateHUD());
			m_MainTimeDisplayModifier = TimeLbl.GetComponent<HUDTimeDisplayModifier>();
			if (SingletonBehaviour<LevelManager>.Instance != null && SingletonBehaviour<LevelManager>.Instance.LevelTime != null && SingletonBehaviour<LevelManager>.Instance.LevelTime.ActiveTimer != null)
			{
				SetTimer(SingletonBehaviour<LevelManager>.Instance.LevelTime);
				if (timeComponent.TimeDisabled)
				{
					TimeLbl.transform.parent.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Player callbacks are removed only while a local player still exists; the other unregister
	/// helpers skip singletons that are already gone.
	/// </summary>
	private void OnDestroy()
	{
		PlayerController.RemoveLocalPlayerListener(RegisterPlayerCallbacks, UnregisterPlayerCallbacks);
		if (PlayerController.LocalPlayer != null)
		{
			UnregisterPlayerCallbacks(PlayerController.LocalPlayer);
		}
		UnregisterScoreManagerCallbacks();
		UnregisterCinematicModeCallbacks();
		if (currentTimer != null)
		{
			currentTimer.UnregisterTimeUpDel(OnTimeRanOut);
		}
	}

	/// <summary>
	/// A missing timer reports zero elapsed and remaining time, and the score multiplier is
	/// truncated to an int.
	/// </summary>
	public void updateResultsNode()
	{
		if (!(m_waveResults == null))
		{
			NTExtensions.LogTime("updateResultsNode");
			float timeElapsed = (currentTimer == null) ? 0f : currentTimer.GetElapsedTime();
			float timeRemaining = (currentTimer == null) ? 0f : currentTimer.GetTimeRemaining();
			int currentTotalHitCount = SingletonBehaviour<ScoreManager>.Instance.CurrentTotalHitCount;
			int playerHealthMultiplier = (int)SingletonBehaviour<ScoreManager>.Instance.CurrentMultiplier;
			waveResultsNode component = m_waveResults.GetComponent<waveResultsNode>();
			component.updateData(timeElapsed, timeRemaining, currentTotalHitCount, playerHealthMultiplier);
		}
	}

	public void EnableNextSectionButton()
	{
		if (null == NextSectionButton)
		{
			throw new Exception("Next section button is not hooked up in HUDUpdates");
		}
		NextSectionButton.SetActive(value: true);
	}

	private void HideHudPanel()
	{
		StartCoroutine(SetHudPanelVisibility(makeVisible: false));
	}

	private void ShowHudPanel()
	{
		StartCoroutine(SetHudPanelVisibility(makeVisible: true));
	}

	/// <summary>
	/// Without a hud panel this stops immediately; otherwise it waits frame by frame until the
	/// intro panel closes. It raises OnHUDShow only when showing and sends the FSM the opposite
	/// cinematic state: showing sends OnCinematicModeDeactivate, and hiding sends
	/// OnCinematicModeActivate.
	/// </summary>
	private IEnumerator SetHudPanelVisibility(bool makeVisible)
	{
		if (hudPanel == null)
		{
			yield break;
		}
		IPanelContainer container = HUDServiceLocator.GetStarPanelContainer();
		while (container.IsIntroPanelActive())
		{
			yield return new WaitForEndOfFrame();
		}
		if (makeVisible && OnHUDShow != null)
		{
			OnHUDShow();
		}
		if (fsm != null)
		{
			if (makeVisible)
			{
				fsm.Fsm.Event("OnCinematicModeDeactivate");
			}
			else
			{
				fsm.Fsm.Event("OnCinematicModeActivate");
			}
		}
	}

	private void RegisterScoreManagerCallbacks()
	{
		SingletonBehaviour<ScoreManager>.Instance.ScoreAdded += SetScore;
		SingletonBehaviour<ScoreManager>.Instance.ScoreReset += SetScore;
	}

	private void UnregisterScoreManagerCallbacks()
	{
		if (!(SingletonBehaviour<ScoreManager>.Instance == null))
		{
			SingletonBehaviour<ScoreManager>.Instance.ScoreAdded -= SetScore;
			SingletonBehaviour<ScoreManager>.Instance.ScoreReset -= SetScore;
		}
	}

	private void RegisterPlayerCallbacks(PlayerController player)
	{
		CombatHealth orCreateComponent = NTExtensions.GetOrCreateComponent<CombatHealth>(player);
		orCreateComponent.Died += OnPlayerDied;
	}

	private void UnregisterPlayerCallbacks(PlayerController player)
	{
		CombatHealth orCreateComponent = NTExtensions.GetOrCreateComponent<CombatHealth>(player);
		orCreateComponent.Died -= OnPlayerDied;
	}

	private void RegisterCinematicModeCallbacks()
	{
		CinematicMode instance = Singleton<CinematicMode>.Instance;
		instance.StartCinematicMode = (Action)Delegate.Combine(instance.StartCinematicMode, new Action(HideHudPanel));
		CinematicMode instance2 = Singleton<CinematicMode>.Instance;
		instance2.StopCinematicMode = (Action)Delegate.Combine(instance2.StopCinematicMode, new Action(ShowHudPanel));
	}

	private void UnregisterCinematicModeCallbacks()
	{
		if (!(Singleton<CinematicMode>.Instance == null))
		{
			CinematicMode instance = Singleton<CinematicMode>.Instance;
			// Delegate.Remove matches by target and method, so a freshly built Action removes the
			// handler added with Delegate.Combine at registration.
			instance.StartCinematicMode = (Action)Delegate.Remove(instance.StartCinematicMode, new Action(HideHudPanel));
			CinematicMode instance2 = Singleton<CinematicMode>.Instance;
			instance2.StopCinematicMode = (Action)Delegate.Remove(instance2.StopCinematicMode, new Action(ShowHudPanel));
		}
	}
}
