using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Input/Tap Detector")]
public class TapDetector : SingletonBehaviour<TapDetector>, TouchInputListener
{
    private Vector2 m_TouchStartPosition;
	private Vector2 m_TouchLastPosition;
    private TapState m_TapState;

	[InspectorTooltip("If user holds finger on screen for this long, it also counts as a tap.")]
    public float TapHoldMinDuration = 0.2f;
	[InspectorTooltip("How long user can touch screen for it to still register as a tap.")]
    public float TapMaxDuration = 0.5f;
	[InspectorTooltip("How far the finger can move across the screen for it to still register as a tap.")]
    public float TapMaxMovement = 0.2f;

	[InspectorTooltip("Max time between two taps for them to count as a double tap.")]
	public float MaxTimeBetweenDoubleTaps = 0.5f;

    // Components that are interested in receiving information from this object
    private List<TapListener> m_Listeners = new List<TapListener>();

    #region TouchInputListener

    /// <summary>
    /// Every new touch cancels all pending timers, including a pending single-tap report.
    /// </summary>
    public void OnTouchBegan(Vector2 screenPosition)
    {
		m_TouchLastPosition = screenPosition;
		CancelInvoke();

		if (m_TapState == TapState.Inactive){
			// Set tap point
			m_TouchStartPosition = screenPosition;
			m_TapState = TapState.FirstTap;
		} else if (m_TapState == TapState.BetweenTaps){
			float touchDistance = Vector2.Distance(m_TouchStartPosition, screenPosition) / Mathf.Min(Screen.height, Screen.width);
			// If touch point moves too much between taps, abort and start new tap
			if (touchDistance > TapMaxMovement){
				m_TouchStartPosition = screenPosition;
				m_TapState = TapState.FirstTap;
			// It is a second tap
			} else {
				m_TapState = TapState.SecondTap;
			}
		}

		// Whichever timer fires first decides the outcome: a hold reaching TapHoldMinDuration
		// finishes the tap, and FinishTap cancels CancelTap.
		Invoke("CancelTap", TapMaxDuration);
		Invoke("FinishTap", TapHoldMinDuration);
	}

	public void OnTouchMoved(Vector2 screenPosition)
	{
		m_TouchLastPosition = screenPosition;
		// Calculate distance moved
		float touchDistance = Vector2.Distance(m_TouchStartPosition, screenPosition) / Mathf.Min(Screen.height, Screen.width);

		// If already reacting to a touch
		if (m_TapState != TapState.Inactive)
		{
			// If user moved the finger too much, cancel the tap
			if (touchDistance > TapMaxMovement){
				m_TapState = TapState.Inactive;
				CancelInvoke();
			}
		}
	}
    
	public void OnTouchEnded(Vector2 screenPosition)
    {
		m_TouchLastPosition = screenPosition;
	    FinishTap();
	}


	/// <summary>
	/// This also runs on release from any state; outside FirstTap and SecondTap it only cancels the
	/// touch's timers, so a tap already finished by holding still gets its single-tap report.
	/// </summary>
	private void FinishTap()
    {
		CancelInvoke("CancelTap");
		CancelInvoke("FinishTap");
		if (m_TapState == TapState.FirstTap){
			FinishFirstTap();
		} else if (m_TapState == TapState.SecondTap){
			FinishSecondTap();
		}
	}

	/// <summary>
	/// OnTapDetected fires right away. The single-tap report waits until no second tap has come
	/// within TapMaxDuration.
	/// </summary>
	private void FinishFirstTap(){
		m_Listeners.ForEach((listener) =>
        {
            listener.OnTapDetected(m_TouchLastPosition);
		});

		m_TapState = TapState.BetweenTaps;
		// The wait uses TapMaxDuration, not MaxTimeBetweenDoubleTaps.
		Invoke("EndBetweenTaps", TapMaxDuration);
	}

	/// <summary>
	/// A double tap reports OnTapDetected first, then OnDoubleTapDetected, and never reports a
	/// single tap.
	/// </summary>
	private void FinishSecondTap(){
		m_TapState = TapState.Inactive;

		m_Listeners.ForEach((listener) =>
        {
            listener.OnTapDetected(m_TouchLastPosition);
		});

		m_Listeners.ForEach((listener) =>
        {
            listener.OnDoubleTapDetected(m_TouchLastPosition);
        });
	}

	private void CancelTap(){
		m_TapState = TapState.Inactive;
	}

	private void EndBetweenTaps(){
		m_TapState = TapState.Inactive;
		// Send Single tap
		m_Listeners.ForEach((listener) =>
        {
            listener.OnSingleTapDetected(m_TouchLastPosition);
        });
	}

    #endregion

    #region Static utilities

    public static void RegisterListener(TapListener sl)
    {
        Instance.m_Listeners.Add(sl);
    }

    public static void UnRegisterListener(TapListener sl)
    {
        if (TapDetector.s_instance != null)
            TapDetector.s_instance.m_Listeners.Remove(sl);
    }

    void Awake()
    {
        InputFacade.RegisterListener(this);
    }

    void OnDestroy()
    {
        if (InputFacade.Instance != null)
            InputFacade.UnRegisterListener(this);
    }
    
    #endregion
}
