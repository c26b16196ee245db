/*
 * Adds a FriendLoaderFacebook component to the owner and passes NoProfileSetImage to its Init
 * before returning it.
 */
using UnityEngine;

public class FriendLoaderFacebookFactory : FriendLoaderFactoryInterface
{
    public Texture NoProfileSetImage;
    
    public override FriendLoaderInterface ConstructFriendLoader(FriendTrackerProxy progressList, GameObject inOwner)
    {
        FriendLoaderFacebook loader = inOwner.AddComponent<FriendLoaderFacebook>();
        loader.Init(NoProfileSetImage);
        
        return loader;
    }

}
