/*
 * Shows the bounty for a map floor on this object's UILabel. The bounty is scaled by the floor's
 * replay modifier when the floor is a replay. SetUI stores the latest floor in static fields and
 * pushes it to every registered label that has finished Start. Labels that start later read the
 * stored values themselves. Together these keep all instances showing the same floor no matter
 * which is created first.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrontendFloorBountyLabel : MonoBehaviour
{
    private static int lastDistrict = 0;
    private static int lastTower = 0;
    private static int lastFloor = 0;
    private static bool lastIsReplay = false;
    private UILabel myLabel;
    /// <summary>
    /// Set at the end of Start; until then SetUI skips this label because myLabel may not be
    /// fetched yet.
    /// </summary>
    private bool isInitalised = false;

    /// <summary>
    /// Stays false until SetUI is first called, so labels that start earlier keep their existing
    /// text.
    /// </summary>
    private static bool wasLast = false;
    private static List<FrontendFloorBountyLabel> these = new List<FrontendFloorBountyLabel>();

    private void Awake()
    {
        // Skips the add if this instance is already registered, so SetUI never updates one label
        // twice.
        foreach (FrontendFloorBountyLabel expert in these)
        {
            if (expert == this)
            {
                return;
            }
        }
        these.Add(this);
    }

    private void OnDestroy()
    {
        // Removing on destroy keeps SetUI from touching destroyed labels.
        these.Remove(this);
    }

    public static void SetUI(int district, int tower, int floor, bool isReplay)
    {
        lastDistrict = district;
        lastTower = tower;
        lastFloor = floor;
        lastIsReplay = isReplay;
        wasLast = true;
        
        foreach (FrontendFloorBountyLabel label in these)
        {
            if (label.isInitalised)
            {
                label.SetUIElements(district, tower, floor, isReplay);
            }
        }
    }

    // Use this for initialization
    private void Start ()
    {
        myLabel = GetComponent<UILabel>();
        if (myLabel == null)
        {
            ("GameObject: " + gameObject.name + " has a FrontendFloorBountyLabel but not a UILabel").LogErrorTime();
        }
        // Picks up a floor chosen before this label existed, so late-created labels match earlier
        // ones.
        if (wasLast)
        {
            SetUIElements(lastDistrict, lastTower, lastFloor, lastIsReplay);
        }
        isInitalised = true;
    }

    private void SetUIElements(int district, int tower, int floor, bool isReplay)
    {
        CustomisationMapData mapData = CustomisationMapData.GetPersistentInstance();
        if (mapData != null)
        {
            CustomisationMapData.MapFloor floorData = mapData.GetFloorData(district, tower, floor);
            if (floorData != null)
            {
                // Example: a bounty of 1000 with replayModifier 0.25 shows 250. FloorToInt rounds
                // down any fraction.
                int rep = floorData.floorBounty;
                if (isReplay)
                {
                    rep = Mathf.FloorToInt(rep * floorData.replayModifier);
                }
                // "{0:n0}" adds group separators and no decimals, e.g. 12500 shows as 12,500 under
                // an English culture.
                myLabel.text = "[FFFFFF]{[-]" + string.Format("{0:n0}", rep);
                myLabel.MarkAsChanged();
            }
            else
            {
                // Shown when the district, tower and floor do not resolve to floor data; with no
                // map data at all, the text is left unchanged.
                myLabel.text = Localization.instance.Get("Missing");
                myLabel.MarkAsChanged();
            }
        }
    }

    private static void SetLabel(UILabel label, int integerValue, bool isMoney)
    {
        if (label == null)
        {
            "The label we are changing is null".LogErrorTime();
        }
        label.text = (isMoney ? "[FFFFFF]{[-]" : string.Empty) + string.Format("{0:n0}", integerValue);
        label.MarkAsChanged();
    }
}
