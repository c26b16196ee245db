/*
 * Shows a trail effect that follows the finger. One trail instance is created in Start, moved to
 * each touch position two units in front of the camera, and hidden LeaveTime seconds after
 * release.
 */
using UnityEngine;

[AddComponentMenu("Input/Swipe Trail")]
public class SwipeVisualizer : MonoBehaviour, TouchInputListener
{
    public GameObject TrailEffectPrefab;

    public float LeaveTime = 0.6f;

    private GameObject m_CurrentTrail;

    private Camera m_Camera;

    #region TouchInputListener

    public void OnTouchBegan(Vector2 screenPosition)
    {
        Vector3 pos = m_Camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 2));
        m_CurrentTrail.transform.position = pos;

        m_CurrentTrail.SetActive(true);
        // Cancelling the hide stops a hide scheduled by the previous release from switching the
        // trail off during this touch.
        CancelInvoke("DisableTrail");
    }

    public void OnTouchMoved(Vector2 screenPosition)
    {
        if (m_CurrentTrail != null)
        {
            Vector3 pos = m_Camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 2));
            m_CurrentTrail.transform.position = pos;
        }
    }

    public void OnTouchEnded(Vector2 screenPosition)
    {
        Invoke("DisableTrail", LeaveTime);
    }

    void DisableTrail()
    {
        m_CurrentTrail.SetActive(false);
    }

    #endregion

    #region Component functionality

    void Awake()
    {
        InputFacade.RegisterListener(this);
        m_Camera = GetComponent<Camera>();
    }

    void Start()
    {
        m_CurrentTrail = Instantiate(TrailEffectPrefab) as GameObject;
    }

    void OnDestroy()
    {
        InputFacade.UnRegisterListener(this);
        Destroy(m_CurrentTrail);
    }

    #endregion
}
