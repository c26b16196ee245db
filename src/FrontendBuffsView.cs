using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills up to 11 slots named Buff01 to Buff11 with active buffs, then hides the unused slots. The
/// slots are redrawn only when the player state reports a change, or once after the view is
/// enabled.
/// </summary>
public class FrontendBuffsView : MonoBehaviour
{
    private void Start()
    {
        this.playerState = CustomisationPlayer.GetPersistentInstance();
        for (int i = 0; i < NumSlots; i++)
        {
            Transform transform = base.transform.FindChild(this.GetBuffSlotName(i));
            if (transform)
            {
                // A missing slot is stored as null, and SetSlot would then fail if that index is
                // filled.
                this.buffSlots[i] = transform.gameObject;
            }
            else
            {
                NTExtensions.LogErrorTime("Expected to find a Buff slot called \"" + this.GetBuffSlotName(i) + "\"");
                this.buffSlots[i] = null;
            }
        }
    }

    private void Update()
    {
        if (!this.playerState)
        {
            return;
        }
        if (!this.playerState.ShouldBuffViewUpdate() && !this.forceUpdate)
        {
            return;
        }
        this.forceUpdate = false;
        int num = 0;
        List<CustomisationPlayer.Upgrade> temporaryBuffsLoadout = this.playerState.GetTemporaryBuffsLoadout();
        // Loadout buffs are placed first and time-based buffs after them, all sharing the slot
        // counter num.
        foreach (CustomisationPlayer.Upgrade upgrade in temporaryBuffsLoadout)
        {
            if (!upgrade.upgrade.IsDisplayedOnBuffView())
            {
                continue;
            }
            if (num >= NumSlots)
            {
                break;
            }
            CustomisationPlayer.Upgrade upgrade2 = upgrade;
            if (upgrade2 is CountdownUpgrade)
            {
                CountdownUpgrade countdownUpgrade = upgrade2 as CountdownUpgrade;
                // Countdown buffs with no whole seconds left take no slot at all.
                if ((int)countdownUpgrade.secondsRemaining > 0)
                {
                    this.SetSlot(num++, upgrade.upgrade.GetHudIconName(), true, ((int)countdownUpgrade.secondsRemaining).ToString());
                }
            }
            else if (upgrade2 is CustomisationPlayer.TemporaryUpgrade)
            {
                CustomisationPlayer.TemporaryUpgrade temporaryUpgrade = upgrade2 as CustomisationPlayer.TemporaryUpgrade;
                this.SetSlot(num++, upgrade.upgrade.GetHudIconName(), true, temporaryUpgrade.numOfLimit.ToString());
            }
            else if (upgrade2 is TimeBasedUpgrade)
            {
                CustomisationPlayer.TemporaryUpgrade temporaryUpgrade2 = upgrade2 as CustomisationPlayer.TemporaryUpgrade;
                this.SetSlot(num++, upgrade.upgrade.GetHudIconName(), true, string.Empty);
            }
        }
        List<TimeBasedUpgrade> timeBasedBuffs = this.playerState.GetTimeBasedBuffs();
        foreach (TimeBasedUpgrade timeBasedUpgrade in timeBasedBuffs)
        {
            if (!timeBasedUpgrade.upgrade.IsDisplayedOnBuffView())
            {
                continue;
            }
            if (num >= NumSlots)
            {
                break;
            }
            // Only the Hours component is shown, not the total hours. Example: 1 day 3 hours left
            // displays "3", and under an hour displays "0".
            int num2 = (timeBasedUpgrade.expireTime - DateTime.UtcNow).Hours;
            string limitValue = num2.ToString();
            this.SetSlot(num++, timeBasedUpgrade.upgrade.GetHudIconName(), true, limitValue);
        }
        while (num < NumSlots)
        {
            NGUITools.SetActive(this.buffSlots[num++], false);
        }
        // Clears the change flag so the slots are not rebuilt again until the next change.
        this.playerState.BuffViewUpdated();
    }

    private void OnEnable()
    {
        // Forces a redraw on enable, because changes made while the view was hidden may already
        // have been acknowledged.
        this.forceUpdate = true;
    }

    private string GetBuffSlotName(int i)
    {
        if (i < 0)
        {
            NTExtensions.LogErrorTime("ASSERT: Non-negative values only");
        }
        // Names are 1-based and zero-padded to two digits. Example: i = 0 gives "Buff01", i = 10
        // gives "Buff11".
        int num = i + 1;
        if (num >= 100)
        {
            NTExtensions.LogErrorTime("This doesn't really work for large numbers");
        }
        return "Buff" + ((num >= 10) ? num.ToString() : ("0" + num.ToString()));
    }

    private void SetSlot(int index, string iconName, bool isLimited, string limitValue)
    {
        GameObject gameObject = this.buffSlots[index];
        NGUITools.SetActive(gameObject, true);
        Transform transform = gameObject.transform;
        string text = "Sprite_" + this.GetBuffSlotName(index);
        Transform transform2 = transform.FindChild(text);
        UISprite component = transform2.gameObject.GetComponent<UISprite>();
        component.spriteName = iconName;
        component.MarkAsChanged();
        Transform transform3 = transform.FindChild("Label_Limit");
        NGUITools.SetActive(transform3.gameObject, isLimited);
        if (isLimited)
        {
            UILabel component2 = transform3.GetComponent<UILabel>();
            component2.text = limitValue;
            component2.MarkAsChanged();
        }
    }

    private const int NumSlots = 11;

    private CustomisationPlayer playerState;

    private GameObject[] buffSlots = new GameObject[11];

    private bool forceUpdate = true;
}
