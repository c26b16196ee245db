/*
 * Keeps the local record of daily gifting on this device. It tracks which friends were sent a gift
 * in the current reset period, when the last gift was sent, and a claim status for each of three
 * daily gift slots. Every change is written at once to PlayerPrefs as one pipe-separated string,
 * and Awake reads that string back. The friend set is cleared whenever the last gift falls in a
 * different reset period from server time, using the start date and period length held by the
 * FriendTrackerProxy singleton.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class DailyGiftTracker
    : MonoBehaviour
{

    //~~ Public Methods ~~//

    public bool HasFriendBeenGiftedToday(string friendID)
    {
        // Looks only at the stored set; a change of period is applied by SanityCheckGiftedList,
        // which runs on load and before each send.
        return friendsGiftedToday.Contains(friendID);
    }

    //Called after a gift is successfully sent...
    public void SendGiftToFriend(string friendID)
    {
        // Runs the period check first, so the first gift in a new period clears the previous
        // period's friends before this one is added.
        SanityCheckGiftedList();

        friendsGiftedToday.Add(friendID);
        // Stamped with server time rather than the device clock, so both sides of the period
        // comparison use the same clock.
        lastGiftSent = SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow;

        Save();
    }

    public void SanityCheckGiftedList()
    {
        // Periods are whole blocks of DailyGiftEntitlementResetPeriod hours counted from the
        // entitlement start date. The cast truncates TotalHours before the integer division. For
        // example, with a period of 24, 50.5 hours elapsed gives 50 / 24 = 2, and a last gift 30
        // hours in gives 30 / 24 = 1, so the set is cleared.
        TimeSpan timeElapsedSince = SingletonBehaviour<FriendTrackerProxy>.Instance.serverNow - SingletonBehaviour<FriendTrackerProxy>.Instance.DailyGiftEntitlementStartDate;
        int currentPeriod = (int) timeElapsedSince.TotalHours / 
            SingletonBehaviour<FriendTrackerProxy>.Instance.DailyGiftEntitlementResetPeriod;

        TimeSpan timeSinceLastGift = lastGiftSent - SingletonBehaviour<FriendTrackerProxy>.Instance.DailyGiftEntitlementStartDate;
        int giftSentPeriod = (int) timeSinceLastGift.TotalHours /
            SingletonBehaviour<FriendTrackerProxy>.Instance.DailyGiftEntitlementResetPeriod;

        if(giftSentPeriod != currentPeriod)
        {
            friendsGiftedToday.Clear();
        }
        
        // Saves whether or not anything was cleared, so every call rewrites the PlayerPrefs entry.
        Save();
    }


    /// <summary>
    /// Each slot moves from Unclaimed (set here) to Claiming in StartClaimGift, then to Unavailable
    /// in FinishClaimGift or CancelClaimGift, and each step is saved at once. whichGift must be 0
    /// to 2, or the array access throws.
    /// </summary>
    public void MarkGiftEligible(int whichGift)
    {
        giftStatuses[whichGift] = GiftClaimStatus.Unclaimed;
        Save();
    }

    public void StartClaimGift(int whichGift)
    {
        giftStatuses[whichGift] = GiftClaimStatus.Claiming;
        Save();
    }

    public void FinishClaimGift(int whichGift)
    {
        CustomisationPlayer customPlayer
            = CustomisationPlayer.GetPersistentInstance();
        // The reward is granted to the customisation player before the slot is closed and saved.
        customPlayer.AcceptDailyGift(whichGift);
        giftStatuses[whichGift] = GiftClaimStatus.Unavailable;
        
        Save();
    }
    
    public void CancelClaimGift(int whichGift)
    {
        giftStatuses[whichGift] = GiftClaimStatus.Unavailable;

        Save();
    }

    public bool CanGiftBeCollected(int whichGift)
    {
        // Only an Unclaimed slot counts as collectable; any other status returns false.
        return giftStatuses[whichGift] == GiftClaimStatus.Unclaimed;
    }

    public bool IsGiftInClaimingStatus(int whichGift)
    {
        return giftStatuses[whichGift] == GiftClaimStatus.Claiming;
    }

    //~~ Private Methods ~~//
    void Awake()
    {
        // Loads the saved state as soon as the component wakes, so later queries see it.
        Load();
    }

    void Load()
    {
        //Start fresh, call save in the null string case which sets the default values...
        friendsGiftedToday.Clear();

        // GetString returns an empty string when the key is missing, which is treated as a first
        // run: Save writes the current in-memory values as the initial record.
        string dataString = PlayerPrefs.GetString(GiftTrackerDataKey);
        if(dataString == string.Empty)
        {
            Save();
        }
        else
        {
            int readVersionNum = -1;

            // Tokens come in tag/value groups, e.g.
            // "Version|1|GiftStatus|0|2|GiftedFriend|abc|LastGiftSentTime|...". Each case moves
            // index past its own values, and an unknown token is stepped over one at a time.
            String[] dataParams = dataString.Split('|');
            int dataLen = dataParams.Length;
            for(int index = 0; index < dataLen;)
            {
                string paramName = dataParams[index];
                switch(paramName)
                {
                    case "Version":
                    {
                        readVersionNum = int.Parse(dataParams[index+1]);
                        if(readVersionNum < 1 || readVersionNum > 3)
                        {
                            Debug.LogError("Version number mismatch expected "+ 3 + " got "+readVersionNum);
                        }
                        index += 2;
                        break;
                    }

                    case "GiftStatus":
                    {
                        int status = int.Parse(dataParams[index+1]);
                        // The first value picks the slot and the second is the numeric status. A
                        // slot outside 0 to 2, or a value that is not a number, throws and ends
                        // the load.
                        giftStatuses[status] = (GiftClaimStatus)int.Parse(dataParams[index+2]);
                        index += 3;
                        break;
                    }

                    case "GiftedFriend":
                    {
                        string friendID = dataParams[index+1];
                        // Friends go into the set that was cleared above, so it holds only what
                        // this record lists.
                        friendsGiftedToday.Add(friendID);
                        index += 2;
                        break;
                    }

                    case "LastGiftSentTime":
                    {
                        // Parsed with the invariant culture to match what Save writes, whatever
                        // the device locale.
                        lastGiftSent = DateTime.Parse(dataParams[index+1], CultureInfo.InvariantCulture);
                        index += 2;
                        break;
                    }

                    default:
                    {
                        index++;
                        break;
                    }
                }
            }

            // Drops friends from an earlier period now that lastGiftSent is known; this call also
            // saves.
            SanityCheckGiftedList();
        }
    }

    void Save()
    {
        // Builds the same tag/value layout that Load reads: the version tag, then one GiftStatus
        // group per slot, then the friends and the last send time.
        string dataString = string.Empty;
        dataString += "Version|"+1;
        for(int i = 0; i < giftStatuses.Length; i++)
        {
            dataString += "|GiftStatus|"+i+"|"+(int)giftStatuses[i];
        }
        foreach(String friendID in friendsGiftedToday)
        {
            dataString += "|GiftedFriend|"+friendID;
        }

        dataString += "|LastGiftSentTime|"+lastGiftSent.ToString(CultureInfo.InvariantCulture);
        
        PlayerPrefs.SetString(GiftTrackerDataKey, dataString);
    }

    const string GiftTrackerDataKey = "GiftTrackerData";
    /// <summary>
    /// Three gift slots, each at the enum's zero value until loaded or set.
    /// </summary>
    GiftClaimStatus [] giftStatuses = new GiftClaimStatus[3];
    /// <summary>
    /// A set, so gifting the same friend twice in one period stores the ID only once.
    /// </summary>
    HashSet<string> friendsGiftedToday = new HashSet<string>();
    /// <summary>
    /// Stays at the default DateTime until a gift is sent or a saved time is loaded.
    /// </summary>
    DateTime lastGiftSent;
}
