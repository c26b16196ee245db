/*
 * Fetches a friend's profile picture, stores it on that friend's FriendProgressItem, then reports
 * the item through a replaceable callback. LoadAvatarImage asks FacebookProxy for a square picture
 * and passes the result to OnGetProfilePictureComplete, which falls back to the default texture
 * when nothing usable arrives. fetchProfileImage does the same through a direct WWW request built
 * from profileURL. Each completed load calls the update callback once, whatever the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendAvatarLoaderFacebook : MonoBehaviour, FriendAvatarLoaderInterface
{
    private const string ProfilePictureType = "square";

    /// <summary>
    /// A format string whose {0} is replaced by the player ID in fetchProfileImage; SetURL
    /// overwrites it.
    /// </summary>
    private string profileURL = "http://graph.facebook.com/{0}/picture?type=square";
    /// <summary>
    /// Stays null until SetDefaultTexture runs, and until then every fallback sets ProfileImage to
    /// null.
    /// </summary>
    Texture defaultAvatarImage;
    
    /// <summary>
    /// Starts as a no-op, so a load that finishes before SetUpdateCallback does not throw.
    /// </summary>
    private System.Action<FriendProgressItem> OnAvatarUpdated = (a) => { };
    
    public void SetUpdateCallback(System.Action<FriendProgressItem> callback)
    {
        OnAvatarUpdated = callback;
    }
    
    public void SetURL(string url)
    {
        profileURL = url;
    }
    
    public void SetDefaultTexture(Texture image)
    {
        defaultAvatarImage = image;
    }
    
    public void LoadAvatarImage(FriendProgressItem item)
    {
        FacebookProxy.Instance.StartGetProfilePicture(item.playerID, ProfilePictureType, (texture) =>
            {
                OnGetProfilePictureComplete(item, texture);
            });
    }

    private void OnGetProfilePictureComplete(FriendProgressItem activeFriend, Texture2D texture)
    {
        // A null texture falls back to the default. So does a texture at most 8 on both sides: 8x8
        // or 4x8 is replaced, while 9x8 is kept.
        if ( texture == null )
        {
            $"Error attempting to load profile image for {activeFriend.playerID}".LogWarningTime();
            activeFriend.ProfileImage = defaultAvatarImage;
        }
        else if ( texture.width <= 8 && texture.height <= 8 )
        {
            // Sometimes FB has a default image under this URL; it has a size of (8,8).
            // Make sure we don't set that as our texture.
            $"Profile image loaded for {activeFriend.playerID} not suitable for display, falling back on default image".LogWarningTime();
            activeFriend.ProfileImage = defaultAvatarImage;
        }
        else
        {
            activeFriend.ProfileImage = texture;
        }
            
        OnAvatarUpdated(activeFriend);
    }

    IEnumerator fetchProfileImage(FriendProgressItem activeFriend)
    {
        string url = string.Format(profileURL, activeFriend.playerID);
        
        WWW www = new WWW(url);
        
        yield return www;
        
        // Besides errors, this path falls back when the response text contains GIF or the texture
        // is exactly 8 by 8, rather than at most 8.
        if (www.error != null)
        {
            ("Error attempting to load profile image: " + www.error).LogWarningTime();
            activeFriend.ProfileImage = defaultAvatarImage;
        }
        else if (www.text.Contains("GIF") || (www.texture.width == 8 && www.texture.height == 8))
        {                
            // Sometimes FB has a default image under this URL; it has a size of (8,8).
            // Make sure we don't set that as our texture.
            activeFriend.ProfileImage = defaultAvatarImage;
        }
        else
        {
            Texture2D profileImage = www.texture as Texture2D;
            activeFriend.ProfileImage = profileImage;
        }
        
        OnAvatarUpdated(activeFriend);

        yield break;
    }
}
