/*
 * Defines abstract ScriptableObject factories that build the friend, avatar and progress
 * components on a GameObject, plus mock and stub versions of them. The friend mock replays a
 * configured list of friends one at a time with per-item delays. The progress loader stub answers
 * each request on the next frame, and the saver stub does nothing. SocialUserIdentifier ties the
 * local player's progress record to the Facebook session and fetches the player's name, reporting
 * it to FriendTrackerProxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each factory declares one construct method that takes the GameObject that will own the new
/// component.
/// </summary>
abstract public class FriendAvatarLoaderFactoryInterface
    : ScriptableObject
{
    public abstract FriendAvatarLoaderInterface CreateLoader(GameObject inOwner);
}

abstract public class ProgressSaverFactoryInterface
    : ScriptableObject
{
    public abstract ProgressSaverInterface ConstructProgressSaver(GameObject owner);
}

abstract public class ProgressLoaderFactoryInterface
    : ScriptableObject
{
    public abstract ProgressLoaderInterface ConstructProgressLoader(GameObject owner);
}

abstract public class ProgressAuthenticatorFactoryInterface
    : ScriptableObject
{
    public abstract ProgressAuthenticatorInterface ConstructProgressAuthenticator(GameObject owner);
}

abstract public class FriendLoaderFactoryInterface
    : ScriptableObject
{
    public abstract FriendLoaderInterface ConstructFriendLoader(FriendTrackerProxy progressList, GameObject inOwner);
}


public class FriendAvatarLoaderMock
    : MonoBehaviour, FriendAvatarLoaderInterface
{
    public void SetDefaultTexture(Texture inTex)
    {
        defaultTexture = inTex;
    }
    public void LoadAvatarImage(FriendProgressItem item)
    {
        // Every friend gets the same default texture, with no loading.
        item.ProfileImage = defaultTexture;
    }

    /// <summary>
    /// Ignored, because the image is already set in LoadAvatarImage.
    /// </summary>
    public void SetUpdateCallback(System.Action<FriendProgressItem> callback)
    {
    }

    private Texture defaultTexture;
}

public class FriendAvatarLoaderMockFactory
    : FriendAvatarLoaderFactoryInterface
{
    public Texture defaultTexture;

    public  override FriendAvatarLoaderInterface CreateLoader(GameObject inOwner)
    {
        // The texture set on the factory asset is handed to each new loader.
        FriendAvatarLoaderMock loaderMock = inOwner.AddComponent<FriendAvatarLoaderMock>();
        loaderMock.SetDefaultTexture(defaultTexture);
        return loaderMock;
    }
}

public class FriendLoaderMock
    : MonoBehaviour, FriendLoaderInterface
{
    /// <summary>
    /// No-op defaults, so the callbacks can be invoked before StartBackgroundLoading supplies real
    /// ones.
    /// </summary>
    System.Action FriendLoadComplete = () =>
    {};

    System.Action<FriendProgressItem> LoadedFriend = (FriendProgressItem a) => 
    {};

    private FriendLoaderMockFactory parameters;
    /// <summary>
    /// Position in the factory's FriendItemList; StopBackgroundLoading rewinds it to 0.
    /// </summary>
    private int FriendIndex = 0;

    public void Init(FriendLoaderMockFactory inParameters)
    {
        parameters = inParameters;
    }
    public void StartBackgroundLoading(System.Action<FriendProgressItem> friendLoaded, System.Action friendsLoadComplete)
    {
        FriendLoadComplete = friendsLoadComplete;
        LoadedFriend = friendLoaded;

        // With an empty list, this logs and returns without calling either callback.
        if(FriendIndex >= parameters.FriendItemList.Length)
        {
            Debug.Log("Friend Load requests but we've already completed");
        }
        else
        {
            LoadFriend();
        }

    }
    public void StopBackgroundLoading()
    {
        // Cancels any pending delayed LoadComplete, so no friend is reported after stopping.
        CancelInvoke("LoadComplete");
        FriendIndex = 0;
    }

    void LoadFriend()
    {
        if(FriendIndex >= parameters.FriendItemList.Length)
        {
            // After the last item, the completion callback runs and the index is rewound, so a
            // later start replays the whole list.
            FriendLoadComplete();
            StopBackgroundLoading();
        }
        else
        {
            // Each friend is reported after its own TimeToLoad seconds. For example, items with 1
            // and 2 seconds arrive about 1 and 3 seconds after the start.
            Invoke("LoadComplete", parameters.FriendItemList[FriendIndex].TimeToLoad);
        }
    }

    void LoadComplete()
    {
        // The image on the configured item is cleared before the item is reported.
        parameters.FriendItemList[FriendIndex].FriendProgressItem.ProfileImage = null;
        LoadedFriend(parameters.FriendItemList[FriendIndex].FriendProgressItem);
        FriendIndex++;
        LoadFriend();
    }

}

[System.Serializable]
public class FriendLoaderMockItem
{
    public float TimeToLoad;
    public FriendProgressItem FriendProgressItem;
}

public class FriendLoaderMockFactory :  FriendLoaderFactoryInterface
{
    /// <summary>
    /// Set in the asset and read through the factory by every loader it creates.
    /// </summary>
    public FriendLoaderMockItem[] FriendItemList = new FriendLoaderMockItem[0];

    public override FriendLoaderInterface ConstructFriendLoader(FriendTrackerProxy progressList, GameObject inOwner)
    {
        FriendLoaderMock loaderMock = inOwner.AddComponent<FriendLoaderMock>();
        loaderMock.Init(this);
        return loaderMock;
    }
}


public class ProgressLoaderStub
    : MonoBehaviour, ProgressLoaderInterface
{   
    FriendProgressItem activeItem;
    System.Action<FriendProgressItem,bool> activeCallback;

    public void LoadProgress(
        ProgressAuthenticatorInterface ProgressAuthenticatorInstance, 
        SocialUserIdentifier localUserProgress, 
        FriendProgressItem friend, System.Action<FriendProgressItem, bool> completeCallback)
    {
        // Only one request is held; a second call before Update replaces the first.
        activeItem = friend;
        activeCallback = completeCallback;
    }   

    public void Update()
    {
        if(activeCallback != null)
        {
            // Answers with false on the next Update, then clears the request so it is reported
            // only once.
            activeCallback(activeItem, false);
            activeItem = null;
            activeCallback = null;
        }
    }
}

public class ProgressSaverStub
    : MonoBehaviour, ProgressSaverInterface
{
    public void SaveProgress(
        ProgressAuthenticatorInterface authenticator, 
        SocialUserIdentifier localPlayer)
    {
        //Do nothing
    }
}

public class SocialUserIdentifier
{
    /// <summary>
    /// Stamps the wrapped progress record with the "fb" provider and, when logged in, the Facebook
    /// user ID. It keeps a reference, so later changes to the record are shared with the caller.
    /// </summary>
    public SocialUserIdentifier(FriendProgressItem progress)
    {
        myProgress = progress;
        myProgress.idProvider = SocialNetworkPrefix;
        if(FacebookProxy.Instance.IsLoggedIn)
        {
            myProgress.playerID = FacebookProxy.Instance.UserId;
        }
    }

    public string AuthToken
    {
        get
        {          
            // Read from the proxy on each access, so it follows the current session.
            return FacebookProxy.Instance.AccessToken;
        }
    }
    public const string SocialNetworkPrefix = "fb";
      
    public FriendProgressItem myProgress;

    public void RequestCurrentPlayerName()
    {
        // A name that is already known is reported to FriendTrackerProxy at once, with no network
        // request.
        if(!string.IsNullOrEmpty(myProgress.Name))
        {
            //Already have a name, no need to ask for it again.
            SingletonBehaviour<FriendTrackerProxy>.Instance.OnLocalUserIDLoaded(myProgress);
            return;
        }

        //Need to request the name
        if(FacebookProxy.Instance.IsLoggedIn)
        {
            myProgress.playerID = FacebookProxy.Instance.UserId;
        }
        // Only the name field is requested; the result arrives in GetProfileDataComplete.
        FacebookProxy.Instance.StartGetProfileData(null, new string[]{"name"}, 
            new System.Action<System.Collections.IDictionary>(GetProfileDataComplete));
    }

    private void GetProfileDataComplete(System.Collections.IDictionary result)
    {
        // Each failed check logs and returns without calling OnLocalUserIDLoaded, so the proxy is
        // not told about the user.
        if(result == null)
        {
            NTExtensions.LogErrorTime("Profile data request result came back as null.");
            return;
        }

        if(!FacebookProxy.Instance.IsLoggedIn)
        {
            NTExtensions.LogErrorTime("Facebook not logged in anymore after requesting profile data.");
            return;
        }

        if(!result.Contains("name"))
        {
            NTExtensions.LogErrorTime("Requested profile data not returned to us.");
            return;
        }

        
        myProgress.idProvider = SocialNetworkPrefix;
        myProgress.playerID = FacebookProxy.Instance.UserId;
        // A value that is not a string leaves Name null.
        myProgress.Name = result["name"] as string;

        NTExtensions.LogTime (string.Format("Received name of Facebook user {0}: {1}", myProgress.playerID, myProgress.Name));
        SingletonBehaviour<FriendTrackerProxy>.Instance.OnLocalUserIDLoaded(myProgress);
    }
}
