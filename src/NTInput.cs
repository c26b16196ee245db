/*
 * Each frame, refreshes the shared mouse snapshot and offers every touch to the registered
 * listeners in descending priority, stopping at the first one that returns true. The listener list
 * and mouse snapshot are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;

public class NTInput : SingletonBehaviour<NTInput>
{
  private static List<InputListener> listeners = new List<InputListener>();
  private static MouseInput mouse = new MouseInput();

  public void Register(InputListener listener)
  {
    if(listeners != null && listener != null)
    {
      AddListener(listener);
    }
  }

  public void Unregister(InputListener listener)
  {
    if(listeners != null && listener != null)
    {
      listeners.Remove(listener);
    }
  }

  void Update()
  {
    if(listeners == null) { return; }

    UpdateMouseInput();
    for (int i = 0; i < Input.touchCount; ++i)
    {
      Touch touch = Input.GetTouch(i);
      foreach (InputListener listener in listeners )
      {
        // A listener that returns true hides this touch from all lower-priority listeners.
        if (listener.HandleTouch(touch))
        {
          break;
        }
      }
    }
  }

  void UpdateMouseInput()
  {

    for (int i = 0; i < 3; i++)
    {
      mouse.button[i] = Input.GetMouseButton(i);
      mouse.buttonUp[i] = Input.GetMouseButtonUp(i);
      mouse.buttonDown[i] = Input.GetMouseButtonDown(i);
    }
    mouse.mousePosition = Input.mousePosition;
  }

/// <summary>
/// A new listener goes before the first one with lower priority, so listeners of equal priority
/// keep their registration order. Duplicates are not checked.
/// </summary>
void AddListener(InputListener newListener)
{
  for (int i = 0 ; i < listeners.Count ; ++i)
  {
    if (newListener.GetPriority() > listeners[i].GetPriority())
    {
      listeners.Insert(i, newListener);
      return;
    }
  }
  listeners.Add(newListener);
}
}
