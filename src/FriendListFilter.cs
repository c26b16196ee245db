/*
 * Defines per-friend filtering and description hooks. The district variant keeps friends whose
 * furthest district equals a fixed ID and builds strings from their progress.
 */
using System;

public abstract class FriendListFilter
{
	public abstract bool FilterFriend(FriendProgressItem friend);
	
	public abstract string Describe(FriendProgressItem friend);
	
	public abstract string DescribeLocal(FriendProgressItem friend);
}


public class FriendListFilter_District : FriendListFilter
{
    private int districtID;

    public FriendListFilter_District(int district)
    {
        districtID = district;
    }

	public override bool FilterFriend(FriendProgressItem friend)
    {
        return (friend.maxDistrict == districtID);
    }
	
	public override string Describe(FriendProgressItem friend)
    {
        // Each part is 99 minus the value, so more progress gives a smaller number. For example,
        // district 2, tower 3, floor 4 and ID abc give 979695abc.
        return String.Format("{0}{1}{2}{3}",
            99 - friend.maxDistrict, 99 - friend.maxTower, 99 - friend.maxFloor,
            friend.playerID);
    }
	
	public override string DescribeLocal(FriendProgressItem friend)
    {
        return String.Format("00000000{0}", friend.playerID);
    }
}
