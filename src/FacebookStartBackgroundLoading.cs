/*
 * Ties background loading of friend progress in the FriendTrackerProxy singleton to whether this
 * component is enabled. Enabling starts loading only while FacebookProxy reports a logged-in user,
 * and disabling always stops it.
 */
using UnityEngine;

public class FacebookStartBackgroundLoading : MonoBehaviour
{
    
    public void StartBackgroundLoading()
    {
        FriendProgressLoading(true);
    }
    
    public void OnEnable()
    {
        if ( FacebookProxy.Instance.IsLoggedIn )
        {
            StartBackgroundLoading();
        }
    }
    
    public void OnDisable()
    {
        FriendProgressLoading(false);
    }
        
    private void FriendProgressLoading( bool bEnable )
    {
        // Both directions do nothing if the tracker singleton is missing or UseFriendProgressList
        // returns false, so neither call throws when there is no tracker.
        if ( SingletonBehaviour<FriendTrackerProxy>.Instance != null && FriendTrackerProxy.UseFriendProgressList() )
        {
            if ( bEnable )
            {
                SingletonBehaviour<FriendTrackerProxy>.Instance.StartBackgroundLoading();
            }
            else
            {
                SingletonBehaviour<FriendTrackerProxy>.Instance.StopBackgroundLoading();
            }
        }
    }
    
}
