/*
 * Adds a Facebook avatar loader component to the owner and gives it defaultTexture as the fallback
 * image for failed loads.
 */
using UnityEngine;

public class FriendAvatarLoaderFacebookFactory : FriendAvatarLoaderFactoryInterface
{
    public Texture defaultTexture;

    public override FriendAvatarLoaderInterface CreateLoader(GameObject inOwner)
    {
        FriendAvatarLoaderFacebook result = inOwner.AddComponent<FriendAvatarLoaderFacebook>();
        result.SetDefaultTexture(defaultTexture);
        return result;
    }
}
