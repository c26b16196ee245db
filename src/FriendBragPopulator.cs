using UnityEngine;

/// <summary>
/// The reward screen's brag panel: shows the friend the player has just caught up with.
/// </summary>
public class FriendBragPopulator : MonoBehaviour
{
	public UILabel friendNameLabel;
	public UITexture friendPicture;

	public void DisplayBragFriend(FriendProgressItem friend)
	{
		if (friendNameLabel != null)
		{
			friendNameLabel.text = friend.Name;
		}
		if (friendPicture != null && friend.ProfileImage != null)
		{
			friendPicture.mainTexture = friend.ProfileImage;
		}
	}
}
