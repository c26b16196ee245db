/*
 * Registers with NTInput at priority 0 and turns left mouse button activity and touches into
 * began, moved and ended calls on every registered TouchInputListener. Positions inside a dead
 * zone are dropped. Dead zones are authored at deadZoneResolution with a top-left origin, then
 * scaled to the current screen and flipped into Unity's bottom-up screen coordinates. While input
 * is enabled, it claims each event whenever at least one listener is registered, which stops
 * NTInput offering that touch to lower-priority listeners.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputFacade : SingletonBehaviour<InputFacade>, InputListener
{
  public Rect[] deadZones;
  public Vector2 deadZoneResolution;
  private bool inputDisabled = false;
  private List<TouchInputListener> m_Listeners = new List<TouchInputListener>();

  public bool InputDisabled
  {
    get { return inputDisabled; }
    set { inputDisabled = value; }
  }

  public static void RegisterListener(TouchInputListener listener)
  {
    Instance.m_Listeners.Add(listener);
  }

  /// <summary>
  /// Unregistering does nothing when no instance exists.
  /// </summary>
  public static void UnRegisterListener(TouchInputListener listener)
  {
    if (s_instance != null)
    {
      s_instance.m_Listeners.Remove(listener);
    }
  }

  void Start()
  {
    SingletonBehaviour<DebugManager>.Instance.AddDebugDisplay(new DebugManager.DebugDisplayDelegate(DrawDebug));
    
    if (NTInput.Instance != null)
    {
      NTInput.Instance.Register(this);
    } 
  }

  void OnDestroy()
  {
    if(NTInput.Instance != null)
    {
      NTInput.Instance.Unregister(this);
    }
  }

  public int GetPriority()
  {
    return 0;
  }

  public bool HandleMouse(MouseInput mouse)
  {
    if(inputDisabled)
    {
      return false;
    }

    ProcessMouseInput(mouse);
    // Returning true consumes the event in NTInput's listener loop, even if the position fell in a
    // dead zone.
    return m_Listeners.Count > 0;
  }

  public bool HandleTouch(Touch touch)
  {
    if(inputDisabled) 
    {
      return false; 
    }

    ProcessTouchEvent(touch.phase, touch.position);
    return m_Listeners.Count > 0;
  }

  private void ProcessMouseInput(MouseInput mouse)
  {
    // Only button 0 is read. A press takes precedence over a release, and a release over a held
    // button, within one frame.
    if (mouse.GetMouseButtonDown(0))
    {
      ProcessTouchEvent(TouchPhase.Began, mouse.mousePosition);
    }
    else if (mouse.GetMouseButtonUp(0))
    {
      ProcessTouchEvent(TouchPhase.Ended, mouse.mousePosition);
    }
    else if (mouse.GetMouseButton(0))
    {
      ProcessTouchEvent(TouchPhase.Moved, mouse.mousePosition);
    }
  }

  void ProcessTouchInput () 
  {
    if (Input.touchCount == 0) { return; }

    Touch touch = Input.GetTouch(0);
    ProcessTouchEvent(touch.phase, touch.position);
  }

  void ProcessTouchEvent(TouchPhase evt, Vector2 screenPosition)
  {
    // Dead zones apply only when zones exist and both resolution components are positive, which
    // also avoids dividing by zero.
    if(deadZones != null && deadZones.Length > 0 && deadZoneResolution.x > 0 && deadZoneResolution.y > 0)
    {
      float widthRatio = (float)Screen.width / deadZoneResolution.x;
      float heightRatio = (float)Screen.height / deadZoneResolution.y;
      foreach(Rect zone in deadZones)
      {
        Rect offsetZone = zone;
        offsetZone.width *= widthRatio;
        offsetZone.height *= heightRatio;
        offsetZone.x *= widthRatio;
        offsetZone.y *= heightRatio;
        // This flips to a bottom-left origin. For example, a 1024x768 authoring resolution on a
        // 2048x1536 screen turns a zone at y 0 with height 100 into y 0 with height 200, and then
        // into y = 1536 - 0 - 200 = 1336, the top strip of the screen.
        offsetZone.y = Screen.height - offsetZone.y - offsetZone.height;
        if(offsetZone.Contains(screenPosition))
        {
          return;
        }
      }
    }

    switch (evt)
    {
      case TouchPhase.Began:
        m_Listeners.ForEach(listener => listener.OnTouchBegan(screenPosition));
        break;
      case TouchPhase.Ended:
      // Canceled is reported as Ended, and Stationary as Moved.
      case TouchPhase.Canceled:
        m_Listeners.ForEach(listener => listener.OnTouchEnded(screenPosition));
        break;

      case TouchPhase.Stationary:
      case TouchPhase.Moved:
        m_Listeners.ForEach(listener => listener.OnTouchMoved(screenPosition));
        break;
    }
  }

  /// <summary>
  /// The box is scaled but not flipped, because GUI coordinates already have a top-left origin.
  /// </summary>
  private void DrawDebug()
  {
    float widthRatio = (float)Screen.width / deadZoneResolution.x;
    float heightRatio = (float)Screen.height / deadZoneResolution.y;

    foreach(Rect zone in deadZones)
    {
      Rect offsetZone = zone;
      offsetZone.x *= widthRatio;
      offsetZone.y *= heightRatio;
      offsetZone.width *= widthRatio;
      offsetZone.height *= heightRatio;
      GUI.Box(offsetZone, "Dead Zone");
    }
  }
}
