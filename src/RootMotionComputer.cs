using UnityEngine;

/// <summary>
/// Moves a character by the root motion of its animation. Animation here poses nothing, so there
/// is no root motion to apply; the component marks the characters the move actions drive.
/// </summary>
public class RootMotionComputer : MonoBehaviour
{
}
