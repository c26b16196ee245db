/*
 * Turns touch events from InputFacade into swipe begin and end events for registered
 * SwipeListeners. While the finger moves, a swipe begins once the drag is long enough within
 * SwipeMaxDuration. It ends early if it becomes invalid or its direction changes. On release, a
 * swipe that has not yet begun can still send begin and then end if it passes the release
 * thresholds. Direction is the drag angle matched against the Swipes table, with Right as the
 * fallback.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SwipeSetting
{
    public SwipeType SwipeType;
    /// <summary>
    /// Angles are in degrees from 0 to 360, measured from the positive x axis toward positive y.
    /// The bounds are exclusive, so an angle exactly on a bound falls through to Right.
    /// </summary>
    public float MinimumAngle;
    public float MaximumAngle;
}

[AddComponentMenu("Input/Swipe Detector")]
public class SwipeDetector : SingletonBehaviour<SwipeDetector>, TouchInputListener
{
	[InspectorTooltip("Defines swipes. If angle does not match any swipe listed here, right swipe is used. Therefor, do not define right swipe at all in this list.")]
	public SwipeSetting[] Swipes;

	// tells us whether we are currently dragging (and then if we are touching)
	private bool TouchStarted = false;
	// if dragging, the vector2 of where the drag is
	private Vector2 TouchStartPosition;
	/// <summary>
	/// Seconds since the last touch began; Update adds to it every frame and OnTouchBegan resets
	/// it.
	/// </summary>
	private float TouchDuration;
	
	private bool SwipeStarted = false;
	private SwipeType SwipeTypeStarted;

    // Min distances user has to drag
	[InspectorTooltip("Minimum distance user has to swipe for it to register as a swipe when keeping finger on screen. This is normalized between 0-1.")]
	public float SwipeMinLengthBeforeRelease = 0.1f;
	[InspectorTooltip("Minimum distance user has to swipe for it to register as a swipe when releasing finger from screen. This is normalized between 0-1.")]
	public float SwipeMinLengthAfterRelease = 0.1f;
	[InspectorTooltip("If a touch lasts longer than this amount of time, it won't be considered a swipe.")]
	public float SwipeMaxDuration = 1.0f;

    // Components that are interested in receiving information from this object
    private List<SwipeListener> m_Listeners = new List<SwipeListener>();

    void Update()
    {
        TouchDuration += Time.deltaTime;
    }



    public static Vector2 ConvertScreenPositionToRelative(Vector2 screenPosition)
    {
        // Both axes divide by Screen.width and y is flipped. On a 1920x1080 screen, (960, 540)
        // becomes (0.5, 0.28125).
        return new Vector2(screenPosition.x / Screen.width, (Screen.height - screenPosition.y) / Screen.width);
	}
	
	public static Vector2 ConvertRelativePositionToScreen(Vector2 relativePosition)
	{
		// Inverse of ConvertScreenPositionToRelative: on 1920x1080, (0.5, 0.28125) maps back to
		// (960, 540).
		return new Vector2(relativePosition.x * Screen.width, Screen.height - (relativePosition.y *  Screen.width));
    }

    #region TouchInputListener

    public void OnTouchBegan(Vector2 screenPosition)
    {
		TouchStarted = true;
		TouchStartPosition = screenPosition;
		TouchDuration = 0.0f;
		SwipeStarted = false;
	}

	public void OnTouchMoved(Vector2 screenPosition)
	{
		// If gesture is already started
		if (SwipeStarted){
			// Check if it is still valid
			if (!IsValidSwipe(screenPosition, false) || CalculateSwipeType(TouchStartPosition, screenPosition) != SwipeTypeStarted){
				// End is sent with the latched type. TouchStarted is cleared so the same touch can
				// neither begin another swipe nor send a second end on release.
				SendSwipeEndEvent(SwipeTypeStarted);
				SwipeStarted = false;
				TouchStarted = false;
			}
		}
		// Else if user touched the screen earlier and is currently dragging the finger
		else if (TouchStarted)
		{
			// Check if swipe requirements pass
			if (IsValidSwipe(screenPosition, false)){
				SwipeStarted = true;
				SwipeTypeStarted = CalculateSwipeType(TouchStartPosition, screenPosition);
				SendSwipeBeginEvent(SwipeTypeStarted);
			}
		}
	}

	public void OnTouchEnded(Vector2 screenPosition)
    {
		// Check that user touched the screen earlier
		if (TouchStarted)
		{
			TouchStarted = false;
			// If swipe wasn't asynchronously begun earlier
			if (!SwipeStarted){
				// Check if swipe is valid
				if (IsValidSwipe(screenPosition, true)){
					// A quick flick that never passed the in-motion threshold still produces a
					// begin followed immediately by an end.
					SwipeTypeStarted = CalculateSwipeType(TouchStartPosition, screenPosition);
					SendSwipeBeginEvent(SwipeTypeStarted);
				} else {
					return;
				}
			}
			
			SwipeStarted = false;
			// End swipe
			SendSwipeEndEvent(SwipeTypeStarted);
		}
	}
	
	
	private bool IsValidSwipe(Vector2 endPos, bool released){
		// Distance is normalized by the shorter screen side. A 216-pixel drag on 1920x1080 gives
		// 0.2, which passes the default 0.1.
		float dragDistance = Vector2.Distance(TouchStartPosition, endPos) / Mathf.Min(Screen.height, Screen.width);
		float minLength = released ? SwipeMinLengthAfterRelease : SwipeMinLengthBeforeRelease;
		
		// Both comparisons are strict, so a drag of exactly the minimum length fails, as does a
		// touch lasting exactly SwipeMaxDuration.
		return (TouchDuration < SwipeMaxDuration && dragDistance > minLength);
	}

	private SwipeType CalculateSwipeType(Vector2 startPos, Vector2 endPos)
    {
		float angle = GetAngle(startPos, endPos);
		foreach (SwipeSetting s in Swipes){
			if (angle > s.MinimumAngle && angle < s.MaximumAngle){
				return s.SwipeType;
			}
		}
		
		return SwipeType.Right;
    }
	
	private float GetAngle(Vector2 startPos, Vector2 endPos)
	{
		// A drag of (0, 10) gives pi/2, or 90 degrees. A drag of (0, -10) gives -pi/2, which is
		// shifted to 3pi/2, or 270 degrees.
		float angle = Mathf.Atan2(endPos.y - startPos.y, endPos.x-startPos.x);
		if (angle < 0.0f){
			angle += 2.0f * Mathf.PI;
		}

		return (angle / Mathf.PI) * 180.0f;
	}
	
	private void SendSwipeBeginEvent(SwipeType type){
		m_Listeners.ForEach((listener) =>
        {
            listener.OnSwipeBegin(type);
		});
	}
	
	private void SendSwipeEndEvent(SwipeType type){
		m_Listeners.ForEach((listener) =>
        {
            listener.OnSwipeEnd(type);
        });
    }

    #endregion

    #region Component functionality

    void Awake()
    {
        if (InputFacade.Instance != null)
            InputFacade.RegisterListener(this);
    }

    void OnDestroy()
    {
        if (InputFacade.Instance != null)
            InputFacade.UnRegisterListener(this);
    }

    #endregion

    #region Static utilities

    public static void RegisterListener(SwipeListener sl)
    {
        // Duplicates are not filtered, so registering twice delivers every event twice.
        Instance.m_Listeners.Add(sl);
    }

    public static void UnRegisterListener(SwipeListener sl)
    {
        // Goes through s_instance so the call does nothing when it is null.
        if (SwipeDetector.s_instance != null)
            SwipeDetector.s_instance.m_Listeners.Remove(sl);
    }

    #endregion
}
