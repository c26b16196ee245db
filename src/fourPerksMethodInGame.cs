/*
 * Holds a purchase callback with its button index and ID, and calls it with them when clicked. If
 * no callback is set, a click does nothing.
 */
using UnityEngine;

public class fourPerksMethodInGame : MonoBehaviour
{
    public DoBuyPerksIngame ThisPerksMethodObj;
    public int Index;
    public string swriveID;
    public void RegisterMethod(DoBuyPerksIngame objs)
    {
        // The += adds to any existing callback, so callers clear it first to keep only one.
        ThisPerksMethodObj += objs;

    }
    public void UnRegisterMethod()
    {
        ThisPerksMethodObj = null;
    }
    void OnClick()
    {
        if (ThisPerksMethodObj != null)
        {
            ThisPerksMethodObj(Index,swriveID);
             
        }
    }
    void OnEnable()
    {

    }
    public void DoMethod(string args)
    {

    }
    public delegate void DoBuyPerksIngame(int number,string swriveid);
}
