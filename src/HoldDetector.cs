/*
 * Turns raw touch callbacks into hold start and hold end notifications for registered listeners. A
 * touch begin schedules StartHold after MinDuration seconds; lifting the finger, or moving it
 * further than MaxMovement, cancels that pending call and, if a hold had already started, reports
 * its end at the current position. Listeners join and leave through the static methods, and Awake
 * subscribes the component itself to InputFacade.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Input/Hold Detector")]
public class HoldDetector : SingletonBehaviour<HoldDetector>, TouchInputListener
{
    [InspectorTooltip("How long user has to touch screen for it to be considered a hold.")]
    public float MinDuration = 0.1f;
    [InspectorTooltip("How far the finger can move across the screen for it to still register as a hold.")]
    public float MaxMovement = 0.2f;
	
	private Vector2 m_TouchStartPosition;
	private bool m_IsHolding;
    private List<HoldListener> m_Listeners = new List<HoldListener>();

	public  void OnTouchBegan (Vector2 screenPosition)
	{
		// CancelInvoke drops every pending Invoke on this component, so only the latest touch can
		// start a hold.
		CancelInvoke();
		m_TouchStartPosition = screenPosition;
		Invoke("StartHold", MinDuration);
	}
	
	public void OnTouchMoved (Vector2 screenPosition)
	{	
		// The distance is divided by the shorter screen side, so MaxMovement is a fraction of the
		// screen: on a 1080x1920 screen the default 0.2 allows 0.2 * 1080 = 216 pixels.
		float  distMoved = Vector2.Distance (m_TouchStartPosition, screenPosition) / Mathf.Min(Screen.height,Screen.width);
		
		if( distMoved > MaxMovement )
		{
			CancelInvoke();
			// Only a hold that has started reports an end; a drag that leaves the area before
			// MinDuration cancels without telling anyone.
			if(m_IsHolding)
			{
				m_Listeners.ForEach( (listener) =>
				{
					listener.OnHoldEnded(screenPosition);
				});
				
				m_IsHolding = false;
			}
		}
	}
	
	public void OnTouchEnded (Vector2 screenPosition)
	{
		CancelInvoke();
		if(m_IsHolding)
		{
			m_Listeners.ForEach((listener) =>
			{
				listener.OnHoldEnded(screenPosition);
			});
			
			m_IsHolding = false;
		}
	}
	
	private void StartHold ()
	{
        m_Listeners.ForEach( (listener) =>
        {
            listener.OnHoldStarted(m_TouchStartPosition);
        });
		
        m_IsHolding = true;
	}
	
	public static void RegisterListener(HoldListener sl)
	{
		Instance.m_Listeners.Add(sl);
	}
	
	public static void UnRegisterListener(HoldListener sl)
	{
		// Reads the stored instance rather than Instance, and does nothing when it is null.
		if (s_instance != null)
		{
			s_instance.m_Listeners.Remove(sl);
		}
	}
	
	void Awake ()
	{
		if (InputFacade.Instance != null)
		{
			InputFacade.RegisterListener(this);
		}
	}
	
	void OnDestroy ()
	{
		if (InputFacade.Instance != null)
		{
			InputFacade.UnRegisterListener(this);
		}
	}
}
