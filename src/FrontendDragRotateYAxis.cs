using UnityEngine;

/// <summary>
/// Handle dragging events and convert them into revolver turn towards y-axis
/// </summary>
[AddComponentMenu("Frontend/Drag Rotate Y Axis")]
public class FrontendDragRotateYAxis : MonoBehaviour
{
    /// <summary>
    /// This is the object that turns; the drag events arrive on this component's own object.
    /// </summary>
    public GameObject revolver;

    private Vector3 YAxis;
    public float speed = 1f;

    private void Start()
    {
        YAxis = new Vector3(0f, 1f, 0f);
    }

    private void OnDrag(Vector2 delta)
    {
        // The horizontal drag is scaled down by 0.1, so a 50 pixel drag at speed 1 turns 5
        // degrees. Vertical drag is ignored.
        float angle = delta.x * speed * 0.1f;
    
        revolver.transform.Rotate(YAxis, angle);
    }
}
