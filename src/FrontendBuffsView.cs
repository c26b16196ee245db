/*
 * Shows the player's active buffs in a fixed row of eleven slot objects, Buff01 to Buff11, which
 * Start finds under this transform. Update redraws only when the player state reports a change or
 * the view was just enabled, and then acknowledges with BuffViewUpdated. Loadout buffs fill the
 * slots first, then time-based buffs. Each shown buff gets its HUD icon and a limit text, and any
 * slots left over are hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FrontendBuffsView : MonoBehaviour
{
    private void Start()
    {
        this.playerState = CustomisationPlayer.GetPersistentInstance();
        // A slot that cannot be found is logged and left null.
        for (int i = 0; i < NumSlots; i++)
        {
            Transform slotTransform = base.transform.FindChild(this.GetBuffSlotName(i));
            if (slotTransform)
            {
                this.buffSlots[i] = slotTransform.gameObject;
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
        // forceUpdate makes the first frame after OnEnable redraw even when the player state
        // reports nothing new.
        if (!this.playerState.ShouldBuffViewUpdate() && !this.forceUpdate)
        {
            return;
        }
        this.forceUpdate = false;
        int slotIndex = 0;
        List<CustomisationPlayer.Upgrade> temporaryBuffsLoadout = this.playerState.GetTemporaryBuffsLoadout();
        // Loadout buffs are placed first and time-based buffs after them, all sharing the slot
        // counter slotIndex.
        foreach (CustomisationPlayer.Upgrade upgrade in temporaryBuffsLoadout)
        {
            // Hidden buffs are skipped before the capacity check, so they never take a slot.
            if (!upgrade.upgrade.IsDisplayedOnBuffView())
            {
                continue;
            }
            if (slotIndex >= NumSlots)
            {
                break;
            }
            if (upgrade is CountdownUpgrade)
            {
                CountdownUpgrade countdownUpgrade = upgrade as CountdownUpgrade;
                // A countdown that has run out takes no slot and the counter does not advance. For
                // example, 0.7 seconds left casts to 0 and is skipped.
                if ((int)countdownUpgrade.secondsRemaining > 0)
                {
                    this.SetSlot(slotIndex++, upgrade.upgrade.GetHudIconName(), true, ((int)countdownUpgrade.secondsRemaining).ToString());
                }
            }
            else if (upgrade is CustomisationPlayer.TemporaryUpgrade)
            {
                CustomisationPlayer.TemporaryUpgrade temporaryUpgrade = upgrade as CustomisationPlayer.TemporaryUpgrade;
                // The limit text is the remaining use count, numOfLimit.
                this.SetSlot(slotIndex++, upgrade.upgrade.GetHudIconName(), true, temporaryUpgrade.numOfLimit.ToString());
            }
            else if (upgrade is TimeBasedUpgrade)
            {
                // The limit label is shown with empty text.
                this.SetSlot(slotIndex++, upgrade.upgrade.GetHudIconName(), true, string.Empty);
            }
        }
        List<TimeBasedUpgrade> timeBasedBuffs = this.playerState.GetTimeBasedBuffs();
        foreach (TimeBasedUpgrade timeBasedUpgrade in timeBasedBuffs)
        {
            if (!timeBasedUpgrade.upgrade.IsDisplayedOnBuffView())
            {
                continue;
            }
            if (slotIndex >= NumSlots)
            {
                break;
            }
            // Uses the hours component of the TimeSpan, which runs from 0 to 23. For example, 3
            // hours 40 minutes left shows 3.
            int hoursLeft = (timeBasedUpgrade.expireTime - DateTime.UtcNow).Hours;
            string limitValue = hoursLeft.ToString();
            this.SetSlot(slotIndex++, timeBasedUpgrade.upgrade.GetHudIconName(), true, limitValue);
        }
        // Slots past the last filled one are deactivated, so icons from an earlier, longer list do
        // not stay visible.
        while (slotIndex < NumSlots)
        {
            NGUITools.SetActive(this.buffSlots[slotIndex++], false);
        }
        this.playerState.BuffViewUpdated();
    }

    private void OnEnable()
    {
        this.forceUpdate = true;
    }

    /// <summary>
    /// Turns a zero-based index into a slot name with a two-digit, one-based number: 0 gives Buff01
    /// and 10 gives Buff11. Out-of-range input is logged, but a name is still returned.
    /// </summary>
    private string GetBuffSlotName(int i)
    {
        if (i < 0)
        {
            NTExtensions.LogErrorTime("ASSERT: Non-negative values only");
        }
        int slotNumber = i + 1;
        if (slotNumber >= 100)
        {
            NTExtensions.LogErrorTime("This doesn't really work for large numbers");
        }
        return "Buff" + ((slotNumber >= 10) ? slotNumber.ToString() : ("0" + slotNumber.ToString()));
    }

    /// <summary>
    /// Expects the slot to have a child named Sprite_ plus the slot name (Sprite_Buff03 for index
    /// 2) carrying a UISprite, and a child Label_Limit carrying a UILabel. Every caller passes
    /// isLimited as true. MarkAsChanged makes NGUI redraw the new icon and text.
    /// </summary>
    private void SetSlot(int index, string iconName, bool isLimited, string limitValue)
    {
        GameObject slot = this.buffSlots[index];
        NGUITools.SetActive(slot, true);
        Transform slotTransform = slot.transform;
        string spriteChildName = "Sprite_" + this.GetBuffSlotName(index);
        Transform spriteTransform = slotTransform.FindChild(spriteChildName);
        UISprite sprite = spriteTransform.gameObject.GetComponent<UISprite>();
        sprite.spriteName = iconName;
        sprite.MarkAsChanged();
        Transform limitLabelTransform = slotTransform.FindChild("Label_Limit");
        NGUITools.SetActive(limitLabelTransform.gameObject, isLimited);
        if (isLimited)
        {
            UILabel limitLabel = limitLabelTransform.GetComponent<UILabel>();
            limitLabel.text = limitValue;
            limitLabel.MarkAsChanged();
        }
    }

    private const int NumSlots = 11;

    private CustomisationPlayer playerState;

    private GameObject[] buffSlots = new GameObject[NumSlots];

    private bool forceUpdate = true;
}
