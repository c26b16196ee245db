/*
 * Fetches the logged-in user's Facebook friends and turns each qualifying entry into a
 * FriendProgressItem. StartBackgroundLoading stores the per-friend and completion callbacks, marks
 * loading active and sends a friends request through FacebookProxy. The response handler walks the
 * returned data list, passes each friend to FriendLoaded and finishes with FriendsLoadComplete.
 * StopBackgroundLoading only clears the active flag, so a request already sent still returns but
 * its response is dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendLoaderFacebook : MonoBehaviour, FriendLoaderInterface
{
    private System.Action FriendsLoadComplete = () => { };
    private System.Action<FriendProgressItem> FriendLoaded = (a) => { };
    private Texture defaultProfileImage;
    /// <summary>
    /// Nothing here sets this to false, so every StartBackgroundLoading call sends a new request.
    /// </summary>
    private bool RequestFriendList = true;
    private bool LoadingActive;
    
    /// <summary>
    /// While false, entries without an installed key are skipped.
    /// </summary>
    private bool useUninstalledFriends = false;
    
    public void Init(Texture inTexture)
    {
        defaultProfileImage = inTexture;
    }
    
    public void StartBackgroundLoading( System.Action<FriendProgressItem> inFriendLoaded, System.Action inProgressComplete )
    {
        FriendLoaded = inFriendLoaded;
        FriendsLoadComplete = inProgressComplete;
        LoadingActive = true;
        
        if ( RequestFriendList )
        {
            RequestInitialFriendList();
        }
    }
    
    public void StopBackgroundLoading()
    {
        LoadingActive = false;
    }
    
    protected void RequestInitialFriendList()
    {
        // Get player friends with installed field.
        FacebookProxy.Instance.StartGetProfileData("friends", 
            new string[] { 
                "id", 
                "name",
                "installed"
            },  
            new System.Action<IDictionary>(OnGetProfileDataCompleted));
    }
    
    /// <summary>
    /// While loading is active, FriendsLoadComplete runs exactly once per response, whether the response is good or bad.
    /// Entries that are not dictionaries are skipped.
    /// </summary>
    private void OnGetProfileDataCompleted( IDictionary dict )
    {
        if ( !LoadingActive )
        {
            return;
        }

        // A null dict is checked before its indexer is read, so a null response reaches the error
        // branch without throwing.
        List<System.Object> data = (dict == null) ? null : (dict["data"] as List<System.Object>);
                
        if ( dict == null || data == null )
        {
            "FriendLoaderFacebook could not get sensible data from its request for a friends list from Facebook".LogErrorTime();
            FriendsLoadComplete();
            
            return;
        }
        for (int i = 0; i < data.Count; ++i)
        {
            Dictionary<string, System.Object> entry = data[i] as Dictionary<string, System.Object>;

            if (entry == null)
            {
                continue;
            }
            
            // Each entry must hold id and name keys, because the Dictionary indexer throws when a
            // key is absent; a value that is not a string becomes null.
            string id = entry["id"] as string;
            string name = entry["name"] as string;
            $"InitialFriendListHandler item {i} id {id} name {name} installed {(entry.ContainsKey("installed")?"Contains Key":"Does not contain Key")}".LogTime();

            // Only the key's presence counts, not its value, so an installed value of false still
            // adds the friend.
            if (entry.ContainsKey("installed") || useUninstalledFriends)
            {
                $"> Adding installed friend Name = {name}".LogTime();
                FriendProgressItem newFriend = new FriendProgressItem( id, "fb", name );
                
                FriendLoaded(newFriend);
            }
        }

        FriendsLoadComplete();
    }
}
