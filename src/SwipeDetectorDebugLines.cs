/*
 * Debug component on a camera that draws the angle bounds of SwipeDetector's swipe table as lines
 * radiating from the touch start point. The line container is built on the first touch and moved
 * to that touch's world position one unit in front of the camera. It is shown only while the
 * static DebugLines flag is on. A button drawn through DebugManager toggles the flag and passes it
 * on to a SwipeVisualizerDebug on the same object.
 */
using UnityEngine;

[AddComponentMenu("Input/Swipe Detector Debug")]
public class SwipeDetectorDebugLines : MonoBehaviour, TouchInputListener
{
    /// <summary>
    /// Because it is static, every instance shares it, and SwipeVisualizerDebug reads it in Awake.
    /// </summary>
    public static bool DebugLines = false;

    public GameObject LinePrefab;

    private GameObject m_LineContainer;

    #region TouchInputListener

    public void OnTouchBegan(Vector2 screenPosition)
    {
        if (m_LineContainer == null)
            CreateLineContainer();

        Vector3 localPos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 1));
        m_LineContainer.transform.localPosition = localPos;
    }

    void CreateLineContainer()
    {
        m_LineContainer = new GameObject("LineContainer");
        m_LineContainer.transform.parent = transform;

        // The first entry's minimum plus every entry's maximum draws each bound once when the
        // ranges are contiguous. Swipes needs at least one entry.
        CreateLineForAngle(SwipeDetector.Instance.Swipes[0].MinimumAngle);
        // Loop trough all swipes and draw their limit lines
        foreach (SwipeSetting s in SwipeDetector.Instance.Swipes){
           CreateLineForAngle(s.MaximumAngle); 
        }

        m_LineContainer.SetActive(DebugLines);
    }

    GameObject CreateLineForAngle(float angle)
    {
        // Converts degrees to radians, so 90 becomes pi/2 and that line points along local +y.
        angle = (angle * Mathf.PI) / 180.0f;

        GameObject obj = Instantiate(LinePrefab) as GameObject;
        obj.transform.parent = m_LineContainer.transform;

        LineRenderer lr = obj.GetComponent<LineRenderer>();
        lr.SetVertexCount(2);
        lr.SetPosition(0, Vector3.zero);
		// Defines the limit in 1mx1m square
        lr.SetPosition(1, new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0));

        return obj;
    }

    public void OnTouchMoved(Vector2 screenPosition)
    {
    }

    public void OnTouchEnded(Vector2 screenPosition)
    {
    }

    #endregion

    #region Component lifecycle

    void Awake()
    {
        InputFacade.RegisterListener(this);
    }

    void Start(){
        SingletonBehaviour<DebugManager>.Instance.AddDebugDisplay(DrawDebug);
    }

    void OnDestroy()
    {
        InputFacade.UnRegisterListener(this);
    }

    #endregion

    #region GUI

    void DrawDebug()
    {
        float width = Screen.width * 0.2f;
        
        Vector2 start = new Vector2(Screen.width * 0.1f, 0);
        float height = Screen.height * 0.05f;
        
        float y = 0;
        // The button spans 50% to 70% of the screen width at the top edge: 0.1 plus two widths of
        // 0.2 gives 0.5.
        if (GUI.Button(new Rect(start.x + width * 2, y, width, height), "Toggle Swipe Lines"))
        {
            DebugLines = !DebugLines;
            m_LineContainer.SetActive(DebugLines);
            // Check if SwipeVisualizerDebug is available
            SwipeVisualizerDebug debug = GetComponent<SwipeVisualizerDebug>();
            if (debug != null){
                debug.ChangeDebugState(DebugLines);
            }
        }
    }

    #endregion
}
