using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wireframe tower's friend list: one entry for each friend whose furthest floor is in the
/// chosen tower (zero-based district, tower and floor), highlighting those on the chosen floor.
/// </summary>
public class FriendProgressTowerPopulator : MonoBehaviour
{
	public UIGrid grid;
	public GameObject friendEntryPrefab;
	public Color selectedFloorColour = Color.yellow;

	public void SetTower(int district, int tower, int floor, int floorCount)
	{
		if (grid == null || friendEntryPrefab == null)
		{
			return;
		}
		Transform gridTransform = grid.transform;
		for (int i = gridTransform.childCount - 1; i >= 0; --i)
		{
			Transform child = gridTransform.GetChild(i);
			child.parent = null;
			Destroy(child.gameObject);
		}
		FriendTrackerProxy tracker = SingletonBehaviour<FriendTrackerProxy>.Instance;
		for (int f = 0; f < floorCount; ++f)
		{
			foreach (FriendProgressItem friend in tracker.FriendsInFloor(district, tower, f))
			{
				GameObject entry = NGUITools.AddChild(grid.gameObject, friendEntryPrefab);
				UILabel label = entry.GetComponentInChildren<UILabel>();
				if (label != null)
				{
					label.text = friend.Name + " " + (f + 1);
					if (f == floor)
					{
						label.color = selectedFloorColour;
					}
				}
			}
		}
		grid.Reposition();
	}
}
