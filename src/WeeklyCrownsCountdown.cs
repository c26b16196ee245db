/*
 * Shows the time left until FriendTrackerProxy's next reset, split across day, hour, minute and
 * second labels. It refreshes once on enable and then every 60 seconds until disabled, and any
 * label left unassigned is skipped.
 */
using System;
using UnityEngine;

public class WeeklyCrownsCountdown : MonoBehaviour
{
    //~~ Public Editor Data members ~~//
    public UILabel daysLabel;
    public UILabel hoursLabel;
    public UILabel minutesLabel;
    public UILabel secondsLabel;

    void OnEnable()
    {
        //The resolution of this countdown is minutes, so we only need refresh once a minute.
        InvokeRepeating("UpdateLabels", 0.0f, 60.0f);
    }

    void UpdateLabels()
    {
        // The labels show the TimeSpan's parts, not totals: 1 day, 3 hours and 5 minutes gives 1,
        // 3 and 5. The seconds label changes only once a minute.
        TimeSpan remainingTime = SingletonBehaviour<FriendTrackerProxy>.Instance.GetTimeUntilNextReset();
        if(daysLabel != null)
        {
            daysLabel.text = remainingTime.Days.ToString(); 
            daysLabel.MarkAsChanged();
            
        }
        if(hoursLabel != null)
        {
            hoursLabel.text = remainingTime.Hours.ToString(); 
            hoursLabel.MarkAsChanged();
            
        }
        if(minutesLabel != null)
        {
            minutesLabel.text = remainingTime.Minutes.ToString(); 
            minutesLabel.MarkAsChanged();
            
        }
        if(secondsLabel != null)
        {
            secondsLabel.text = remainingTime.Seconds.ToString(); 
            secondsLabel.MarkAsChanged();
            
        }
    }

    void OnDisable()
    {
        // Stops the repeat, so enabling again starts one new repeat rather than stacking a second.
        CancelInvoke();
    }

}
