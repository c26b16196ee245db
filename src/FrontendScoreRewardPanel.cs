/*
 * Fills a score-reward panel's labels from map floor data for a given district, tower and floor. A
 * static list tracks every live panel. The static SetUI both pushes values to panels already
 * initialised and caches them. A panel whose Start runs later applies the cached values itself, so
 * SetUI may be called before or after panels start. Start looks up the six child labels by name
 * before marking the panel initialised.
 */
using System.Collections.Generic;
using UnityEngine;

public class FrontendScoreRewardPanel : MonoBehaviour
{
    const string greatScoreStr = "Label_BestScore_1";
    const string goodScoreStr = "Label_BestScore_2";
    const string badScoreStr = "Label_BestScore_3";

    const string greatRewardStr = "Label_RewardScore_1";
    const string goodRewardStr = "Label_RewardScore_2";
    const string badRewardStr = "Label_RewardScore_3";
    
    UILabel greatScoreLabel;
    UILabel goodScoreLabel;
    UILabel badScoreLabel;
    UILabel greatRewardLabel;
    UILabel goodRewardLabel;
    UILabel badRewardLabel;

    /// <summary>
    /// Last arguments given to SetUI, kept so panels that start afterwards can apply them.
    /// </summary>
    static int lastDistrict;
    static int lastTower;
    static int lastFloor;
    static bool lastIsReplay;

    /// <summary>
    /// Set at the end of Start, once the labels are looked up; SetUI skips panels until then
    /// because their label fields are still null.
    /// </summary>
    bool isInitalised = false;

    /// <summary>
    /// True once SetUI has been called; it is never cleared, so every later-starting panel applies
    /// the cached values.
    /// </summary>
    static bool wasLast = false;
    
    /// <summary>
    /// Shared across all panels; Awake adds and OnDestroy removes, so it holds the live panels.
    /// </summary>
    static List<FrontendScoreRewardPanel> these = new List<FrontendScoreRewardPanel>();

    void Awake()
    {
        // The duplicate check keeps a panel from being listed twice.
        foreach (FrontendScoreRewardPanel me in these)
        {
            if (me == this)
            {
                return;
            }
        }

        these.Add(this);
    }

    void OnDestroy()
    {
        these.Remove(this);
    }

    public static void SetUI(int district, int tower, int floor, bool isReplay)
    {
        lastDistrict = district;
        lastTower = tower;
        lastFloor = floor;
        lastIsReplay = isReplay;
        wasLast = true;

        foreach (FrontendScoreRewardPanel me in these)
        {
            if (me.isInitalised)
            {
                me.SetUIElements(district, tower, floor, isReplay);
            }
        }
    }
	
    void Start()
    {
        Transform xform = transform;

        greatScoreLabel = SetupLabel(greatScoreStr, xform);
        goodScoreLabel = SetupLabel(goodScoreStr, xform);
        badScoreLabel = SetupLabel(badScoreStr, xform);
        greatRewardLabel = SetupLabel(greatRewardStr, xform);
        goodRewardLabel = SetupLabel(goodRewardStr, xform);
        badRewardLabel = SetupLabel(badRewardStr, xform);
        
        isInitalised = true;

        if (wasLast)
        {
            SetUIElements(lastDistrict, lastTower, lastFloor, lastIsReplay);
        }
    }
    void SetUIElements(int district, int tower, int floor, bool replay)
    {
        CustomisationMapData mapData = CustomisationMapData.GetPersistentInstance();

        if (mapData != null)
        {
            CustomisationMapData.MapFloor mapFloor = mapData.GetFloorData(district, tower, floor);

            // A found floor sets only the great-score label, from greatScoreCutoff without the
            // money prefix; a missing floor writes MISSING to all six labels; absent map data
            // leaves every label unchanged.
            if (mapFloor != null)
            {
                SetLabel(greatScoreLabel, mapFloor.floorData.greatScoreCutoff, false);
            }
            else
            {
                // Couldn't find map floor
                SetLabel(greatScoreLabel, "MISSING");
                SetLabel(goodScoreLabel, "MISSING");
                SetLabel(badScoreLabel, "MISSING");

                SetLabel(greatRewardLabel, "MISSING");
                SetLabel(goodRewardLabel, "MISSING");
                SetLabel(badRewardLabel, "MISSING");
            }
        }
    }

    /// <summary>
    /// Looks up a child by name under the panel; logs an error and returns null when the child or
    /// its UILabel is missing.
    /// </summary>
    static UILabel SetupLabel(string labelStr, Transform parentTrans)
    {
        Transform t = parentTrans.FindChild(labelStr);

        if (t != null)
        {
            UILabel me = t.GetComponent<UILabel>();
            if (me != null)
            {
                return me;
            }
            else
            {
                // This is no UILabel on the Game Object
                NTExtensions.LogErrorTime("This is no UILabel on the Game Object: " + labelStr);
                return null;
            }
        }
        else
        {
            // We were unable to find the gameobject
            NTExtensions.LogErrorTime("We were unable to find the gameobject " + labelStr);
            return null;
        }
    }

    static void SetLabel(UILabel label, int integerValue, bool isMoney)
    {
        if (label == null)
        {
            // The label we are changing is null
            NTExtensions.LogErrorTime("The label we are changing is null");
        }

        // isMoney adds a white-coloured NGUI markup prefix; n0 groups digits without decimals,
        // e.g. 1500 as 1,500 under an English culture.
        label.text = (isMoney ? "[FFFFFF]{[-]" : string.Empty) + string.Format("{0:n0}", integerValue);

        label.MarkAsChanged();
    }

    static void SetLabel(UILabel label, string dataStr)
    {
        if (label == null)
        {
            // The label we are changing is null
            NTExtensions.LogErrorTime("The label we are changing is null");
        }

        label.text = dataStr;

        label.MarkAsChanged();
    }
}
