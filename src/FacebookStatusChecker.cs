/*
 * Exposes Facebook and friend-tracker state as read-only properties, each reading live values from
 * FacebookProxy or the FriendTrackerProxy singleton on every get, with nothing cached.
 */
using UnityEngine;

public class FacebookStatusChecker : MonoBehaviour
{
    public PlayMakerFSM			fsm;

    private void Awake()
    {
        if(null != fsm)
        {
        }
    }
    
    public bool facebook_is_ready
    {
        get { return FacebookProxy.IsIntegrationReady; }
    }

    public bool facebook_is_logged_in
    {
        get { return FacebookProxy.Instance.IsLoggedIn; }
    }

    /// <summary>
    /// This property and facebook_number_of_friends dereference the tracker singleton directly, so
    /// an instance must exist.
    /// </summary>
    public bool have_friends_finished_loading
    {
        get { return SingletonBehaviour<FriendTrackerProxy>.Instance.AreAllFriendsLoaded(); }
    }
    
    public int facebook_number_of_friends
    {
        get { return SingletonBehaviour<FriendTrackerProxy>.Instance.FriendListCount; }
    }
}
