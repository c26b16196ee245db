/*
 * Debug component that draws the current touch path with the LineRenderer on the same object. It
 * adds a vertex whenever the finger moves more than MinDistanceBetweenPoints in world space, one
 * unit from the camera. The renderer's visibility follows the shared DebugLines flag in Awake and
 * whenever SwipeDetectorDebugLines toggles it.
 */
using UnityEngine;

[AddComponentMenu("Input/Swipe Debug")]
public class SwipeVisualizerDebug : MonoBehaviour, TouchInputListener
{
    private LineRenderer m_LineRenderer;
    private Vector3 m_LastVertexAdded;

    private int m_VertexCount;

    public float MinDistanceBetweenPoints = 0.01f;

    private int VertexCount
    {
        get { return m_VertexCount; }
        set
        {
            // Line renderer adds new vertices as needed
            m_LineRenderer.SetVertexCount(value);
            
            m_VertexCount = value;
        }
    }

    #region TouchInputListener

    public void OnTouchBegan(Vector2 screenPosition)
    {
        VertexCount = 1;
        m_LineRenderer.SetPosition(0, camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 1)));
    }

    public void OnTouchMoved(Vector2 screenPosition)
    {
        Vector3 worldPos = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 1));
        // m_LastVertexAdded is not reset when a touch begins, so the first move of a touch is
        // measured against the previous touch's last added point.
        if (Vector3.Distance(m_LastVertexAdded, worldPos) > MinDistanceBetweenPoints)
        {
            m_LastVertexAdded = worldPos;
            VertexCount++;
            m_LineRenderer.SetPosition(VertexCount - 1, worldPos);
        }
    }

    public void OnTouchEnded(Vector2 screenPosition)
    {
    }

    #endregion

    #region Component lifecycle

    void Awake()
    {
        InputFacade.RegisterListener(this);

        m_LineRenderer = GetComponent<LineRenderer>();

		ChangeDebugState(SwipeDetectorDebugLines.DebugLines);
    }

    void OnDestroy()
    {
        InputFacade.UnRegisterListener(this);
    }
	
	public void ChangeDebugState(bool debug){
		m_LineRenderer.enabled = debug;
	}
    
    #endregion
}
