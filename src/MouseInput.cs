/*
 * Holds the held, released and pressed flags for mouse buttons 0 to 2, plus the pointer position.
 * NTInput refreshes it every frame.
 */
using UnityEngine;

public class MouseInput
{
  public bool[] buttonUp = new bool[3];
  public bool[] buttonDown = new bool[3];
  public bool[] button = new bool[3];
  public Vector2 mousePosition = Vector2.zero;

  public bool GetMouseButton(int idx)
  {
    return button[idx];
  }

  public bool GetMouseButtonUp(int idx)
  {
    return buttonUp[idx];
  }

  public bool GetMouseButtonDown(int idx)
  {
    return buttonDown[idx];
  }
}
