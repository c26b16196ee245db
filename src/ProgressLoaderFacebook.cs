/*
 * Reduces a response listing a friend's completed floors to that friend's furthest district, tower
 * and floor, stores each as a value one lower, and reports through OnComplete.
 * HandleFloorCompleteInfo returns early without calling OnComplete on an error string or a
 * malformed result. It reports failure for an empty list and success otherwise. After each report
 * OnComplete is reset to a no-op, so an assigned callback fires at most once.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

public class ProgressLoaderFacebook : MonoBehaviour, ProgressLoaderInterface
{
    private ProgressLoaderFacebookFactory parameters;
    private FriendProgressItem activeFriend;
    private System.Action<FriendProgressItem,bool> OnComplete = (a,b) => { };
    private string floorCompleteURL = "{0}/{1}:complete/floor";
    
    public void Init(ProgressLoaderFacebookFactory inParams)
    {
        parameters = inParams;
    }
    
    public void LoadProgress(
        ProgressAuthenticatorInterface authenticator, 
        SocialUserIdentifier localPlayer, FriendProgressItem friend, 
        System.Action<FriendProgressItem, bool> completeCallback)
    {
    }
  	
    private void HandleFloorCompleteInfo(string error, object result)
    {
        if (error != null)
        {
            Debug.LogError(error); 
            return;
        }

        if (result == null)
        {
            Debug.LogError("NULL result object in HandleFloorCompleteInfo");
            return;
        }

        Hashtable ht = result as Hashtable; 
        if (ht == null)
        {
            Debug.LogError("NULL ht object in HandleFloorCompleteInfo");
            return;
        }
        
        ArrayList list = ht["data"] as ArrayList;
        if (list == null)
        {
            Debug.LogError("NULL list object in HandleFloorCompleteInfo");
            return;
        }
		
        if (list.Count == 0)
        {
            OnComplete(activeFriend, false);
            OnComplete = (a,b) => {};
            return;
        }

        int district = 0;
        int tower = 0;
        int floor = 0;
        
        // Entries that are not hashtables, or that lack a data hashtable, are skipped.
        for (int i = 0; i < list.Count; ++i)
        {
            Hashtable entry = list[i] as Hashtable;
            
            if (entry == null)
            {
                continue;
            }

            Hashtable data = entry["data"] as Hashtable;
            
            if (data == null)
            {
                continue;
            }

            // Each value must be a boxed double, because unboxing any other type throws;
            // Convert.ToInt32 rounds fractional values.
            int thisDistrict = System.Convert.ToInt32((double)data["district"]),
                     thisTower = System.Convert.ToInt32((double)data["tower"]),
                     thisFloor = System.Convert.ToInt32((double)data["floor"]);

            // Keeps the largest triple, compared by district first, then tower, then floor. From
            // (1,2,5) and (1,3,1) it keeps (1,3,1), because tower 3 beats tower 2.
            if (thisDistrict > district) 
            {
                district = thisDistrict;
                tower    = thisTower;
                floor    = thisFloor;
            }
            else if (thisDistrict == district)
            {
                if (thisTower > tower)
                {
                    district = thisDistrict;
                    tower = thisTower;
                    floor = thisFloor;
                }
                else if (thisTower == tower)
                {
                    if (thisFloor > floor)
                    {
                        district = thisDistrict;
                        tower = thisTower;
                        floor = thisFloor;
                    }
                }
            }
        }

        // For example, a furthest point of (1,3,1) is stored as district 0, tower 2, floor 0. If
        // every entry was skipped, all three become -1 and success is still reported.
        activeFriend.maxDistrict = district - 1;
        activeFriend.maxTower    = tower - 1;
        activeFriend.maxFloor    = floor - 1;
		
        OnComplete(activeFriend, true);
        OnComplete = (a,b) => {};

    } // HandleFloorCompleteInfo
}
