/*
 * Keeps a panel alive across scene loads and forwards named events to its own PlayMaker FSM. The
 * Instance getter searches the scene on every call instead of returning the stored field.
 */
using UnityEngine;

public class _WaitWWWPanel : MonoBehaviour
{

    private PlayMakerFSM fsm;
    private static _WaitWWWPanel instance;

    public static _WaitWWWPanel Instance
    {
        get
        {
            return FindObjectOfType(typeof(_WaitWWWPanel)) as _WaitWWWPanel;
        }
        set
        {
            instance = value;
        }
    }
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
        fsm = GetComponent<PlayMakerFSM>();
    }

    private void DoSendMessage(string methodname)
    {
        fsm.Fsm.SendEventToFsmOnGameObject(gameObject, "fsm", methodname);
    }
}
