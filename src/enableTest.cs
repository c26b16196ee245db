using UnityEngine;

/// <summary>
/// Debug overlay that turns on the FSM and shows how many times dowhile has run.
/// </summary>
public class enableTest : MonoBehaviour
{
    private int m;
    // Use this for initialization
    void Start()
    {
        m = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnGUI()
    {
        if (GUI.Button(new Rect(50, 50, 100, 100), "test tap"))
        {
            GetComponent<PlayMakerFSM>().enabled = true;
        }
        // Shows whether the FSM is enabled and the counter m.
        GUI.Button(new Rect(200, 200, 100, 100), ""+GetComponent<PlayMakerFSM>().enabled+"    "+m);
    }
    public void dowhile()
    {
        m++;
    }
}
