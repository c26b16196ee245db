using UnityEngine;

/// <summary>
/// Logs a message when onclick is called.
/// </summary>
public class testObje : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// The lowercase name does not match NGUI's OnClick, so only an explicit call with this name
    /// reaches it.
    /// </summary>
    void onclick()
    {
        Debug.Log("wwwwwwwwwww");
    }
}
