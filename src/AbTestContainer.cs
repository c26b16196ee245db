/*
 * Holds the current A/B test values as a lookup from resource uid to attribute strings and exposes
 * them in two ways. Typed nullable properties return null when a test supplies no usable value,
 * and the UpdateWithAbTestValues overloads overwrite fields of shop, pack and floor data in place.
 * Every read goes through AllAbTestData, so replacing that dictionary changes what all later reads
 * return. The Set helpers leave a target field untouched unless the matching attribute exists and
 * parses, so configured defaults survive when a test is missing. Subscribers to AbTestDataChanged
 * are told when the dictionary is swapped for new values.
 */
using System;

public class AbTestContainer
{
    /// <summary>
    /// Raised after AllAbTestData has been rebuilt from new values, so subscribers can re-read the
    /// properties or reapply UpdateWithAbTestValues. Init does not raise it.
    /// </summary>
    public event Action AbTestDataChanged;

    /// <summary>
    /// Resource uids are paired with attribute names, and each property reads one attribute of one
    /// resource. Several resources share the same "Modifier" attribute name.
    /// </summary>
    private const string CurrencyModifierUid = "CurrencyPurchaseModifier";
    private const string FloorTimeLimitModifierUid = "FloorTimeLimitModifier";
    private const string EnemyHealthModifierUid = "EnemyHealthModifier";
    private const string EnemyDamageModifierUid = "EnemyDamageModifier";
    private const string RevivePriceModifierUid = "RevivePriceModifier";
    private const string ModifierAttribute = "Modifier";

    private const string StaminaDisabledUid = "StaminaDisabled";
    private const string StaminaDisabledAttribute = "IsStaminaDisabled";

    private const string StaminaTimeUid = "StaminaRegenTime";
    private const string StaminaTimeAttribute = "TimeInSeconds";

    private const string SlotAttemptPriceUid = "SlotAttemptPrice";
    private const string SlotAttemptPriceAttribute = "SlotPrice";
    private const string SlotHoursBetweenFreeAttemptsUid = "SlotHoursBetweenFreeAttempts";
    private const string SlotHoursBetweenFreeAttemptsAttribute = "SlotHours";
    private const string SlotFreeAttemptsAwardedUid = "SlotFreeAttemptsAwarded";
    private const string SlotFreeAttemptsAwardedAttribute = "SlotFreeAttempts";
    private const string SlotMultiplierStartValueUid = "SlotMultiplierStartValue";
    private const string SlotMultiplierStartValueAttribute = "MultiplierStartValue";
    private const string SlotMultiplierMaxValueUid = "SlotMultiplierMaxValue";
    private const string SlotMultiplierMaxValueAttribute = "MultiplierMaxValue";
    private const string SlotMultiplierIncreaseValueUid = "SlotMultiplierIncreaseValue";
    private const string SlotMultiplierIncreaseValueAttribute = "MultiplierIncreaseValue";

    private const string ArcadeStaminaDisabledUid = "ArcadeStaminaDisabled";
    private const string ArcadeStaminaDisabledAttribute = "IsArcadeStaminaDisabled";
    private const string ArcadeMoneyBaseValueUid = "ArcadeMoneyBagBaseValue";
    private const string ArcadeMoneyBaseValueAttribute = "MoneyBagBaseValue";
    private const string ArcadeMoneyCashIncreaseUid = "ArcadeMoneyCashIncrease";
    private const string ArcadeMoneyCashIncreaseAttribute = "MoneyCashIncrease";

    /// <summary>
    /// Starts with an empty dictionary, so before Init or any data arrives the properties return
    /// null rather than throwing.
    /// </summary>
    public AbTestContainer()
    {
        LastSeenAbId = null;
        AllAbTestData = new AbTestDataDict();
    }

    private SwrveComponent SwrveComponent { get; set; }

    private int? LastSeenAbId { get; set; }

    public AbTestDataDict AllAbTestData { get; private set; }

    /// <summary>
    /// Stores the component and discards any test values held so far, without raising
    /// AbTestDataChanged.
    /// </summary>
    public void Init(SwrveComponent swrveComponent)
    {
        SwrveComponent = swrveComponent;
        AllAbTestData = new AbTestDataDict();
    }

    public void Refresh()
    {
        if (SwrveComponent == null)
        { return; }
    }

    /// <summary>
    /// Builds a fresh dictionary from newValues and replaces the old one wholesale rather than
    /// merging. The null check avoids invoking an event that has no handlers.
    /// </summary>
    private void GetABTestDifferences(System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> newValues, System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> oldValues, string userResourcesRaw)
    {
        AllAbTestData = new AbTestDataDict(newValues);

        if (AbTestDataChanged != null)
        { AbTestDataChanged(); }
    }

    #region Convenience Properties

    /// <summary>
    /// Each property returns null when the resource or attribute is absent or its text fails to
    /// parse, so callers can fall back to their own default.
    /// </summary>
    public double? CurrencyPurchaseModifier
    {
        get { return AllAbTestData.GetAsDouble(CurrencyModifierUid, ModifierAttribute); }
    }

    public bool? IsStaminaDisabled
    {
        get { return AllAbTestData.GetAsBool(StaminaDisabledUid, StaminaDisabledAttribute); }
    }

    public double? StaminaRegenTime
    {
        get { return AllAbTestData.GetAsDouble(StaminaTimeUid, StaminaTimeAttribute); }
    }

    public double? FloorTimeLimitModifier
    {
        get { return AllAbTestData.GetAsDouble(FloorTimeLimitModifierUid, ModifierAttribute); }
    }

    /// <summary>
    /// Looks up the floor's timeToComplete attribute under the floor's id key. resultValue starts
    /// at 0 and is overwritten only by a parsed int, so missing, unparseable, zero and negative
    /// values all map to null. For example, "90" gives 90, while "0" or "-5" gives null.
    /// </summary>
    public int? GetFloorTimeLimit(int district, int tower, int floor)
    {
        string key = new AnalyticsAttributes.FloorId(district, tower, floor, false).TextValue;

        const string TimeToCompleteAttribute = "timeToComplete";
        int resultValue = 0;
        SetAbTestIntValue(key, TimeToCompleteAttribute, ref resultValue);

        if(resultValue <= 0)
        { return null; }
        else
        { return resultValue; }
    }

    public double? EnemyHealthModifier
    {
        get { return AllAbTestData.GetAsDouble(EnemyHealthModifierUid, ModifierAttribute); }
    }

    public double? EnemyDamageModifier
    {
        get { return AllAbTestData.GetAsDouble(EnemyDamageModifierUid, ModifierAttribute); }
    }

    /// <summary>
    /// Int properties use int.TryParse, so a fractional text such as "1.5" yields null rather than
    /// a rounded value.
    /// </summary>
    public int? RevivePriceModifier
    {
        get { return AllAbTestData.GetAsInt(RevivePriceModifierUid, ModifierAttribute); }
    }

    public int? SlotAttemptPriceModifier
    {
        get { return AllAbTestData.GetAsInt(SlotAttemptPriceUid, SlotAttemptPriceAttribute); }
    }

    public int? SlotHoursBetweenFreeAttemptsModifier
    {
        get { return AllAbTestData.GetAsInt(SlotHoursBetweenFreeAttemptsUid, SlotHoursBetweenFreeAttemptsAttribute); }
    }

    public int? SlotFreeAttemptsAwardedModifier
    {
        get { return AllAbTestData.GetAsInt(SlotFreeAttemptsAwardedUid, SlotFreeAttemptsAwardedAttribute); }
    }

    /// <summary>
    /// Float properties parse with the invariant culture, so "1.5" is read the same way regardless
    /// of the device locale.
    /// </summary>
    public float? SlotMultiplierStartValueModifier
    {
        get { return AllAbTestData.GetAsFloat(SlotMultiplierStartValueUid, SlotMultiplierStartValueAttribute); }
    }
    public float? SlotMultiplierMaxValueModifier
    {
        get { return AllAbTestData.GetAsFloat(SlotMultiplierMaxValueUid, SlotMultiplierMaxValueAttribute); }
    }
    public int? SlotMultiplierIncreaseValueModifier
    {
        get { return AllAbTestData.GetAsInt(SlotMultiplierIncreaseValueUid, SlotMultiplierIncreaseValueAttribute); }
    }

    public bool? IsArcadeStaminaDisabled
    {
        get { return AllAbTestData.GetAsBool(ArcadeStaminaDisabledUid, ArcadeStaminaDisabledAttribute); }
    }

    public float? ArcadeCashBagBaseValueMultiplier
    {
        get { return AllAbTestData.GetAsFloat(ArcadeMoneyBaseValueUid, ArcadeMoneyBaseValueAttribute); }
    }

    public int? ArcadeCashBagIncreaseModifier
    {
        get { return AllAbTestData.GetAsInt(ArcadeMoneyCashIncreaseUid, ArcadeMoneyCashIncreaseAttribute); }
    }

    #endregion Convenience Properties


    #region Customisation

    /// <summary>
    /// Overrides the pack's price, currency type and star price in place, using the attributes
    /// stored under its SwrveID. Each field keeps its current value when the test supplies none.
    /// </summary>
    public void UpdateWithAbTestValues(ValuePack valuePack)
    {
        SetAbTestStringValue(valuePack.SwrveID, "Price", ref valuePack.Price);
        SetAbTestCurrencyTypeValue(valuePack.SwrveID, "currencyType", ref valuePack.currencyType);
        SetAbTestIntValue(valuePack.SwrveID, "StarPrice", ref valuePack.StarPrice);
    }

    public void UpdateWithAbTestValues(CustomisationMgr.ShopItem shopItem)
    {
        SetAbTestIntValue(shopItem.swrveID, "goldPrice", ref shopItem.goldPrice);
        SetAbTestIntValue(shopItem.swrveID, "coinPrice", ref shopItem.coinPrice);
        SetAbTestIntValue(shopItem.swrveID, "starPrice", ref shopItem.starPrice);
        SetAbTestFloatValue(shopItem.swrveID, "purchaseXPBonus", ref shopItem.purchaseXPBonus);
    }

    /// <summary>
    /// The cast to ShopItem makes overload resolution call the base-item version; without it, this
    /// overload would call itself endlessly. Stat attribute names such as "stats.firePower" are
    /// plain flat keys, not nested lookups.
    /// </summary>
    public void UpdateWithAbTestValues(CustomisationMgr.WeaponShopItem weaponShopItem)
    {
        UpdateWithAbTestValues((CustomisationMgr.ShopItem)weaponShopItem);
        SetAbTestIntValue(weaponShopItem.swrveID, "stats.firePower", ref weaponShopItem.stats.firePower);
        SetAbTestIntValue(weaponShopItem.swrveID, "stats.tagCount", ref weaponShopItem.stats.tagCount);
        SetAbTestIntValue(weaponShopItem.swrveID, "stats.cooldownSeconds", ref weaponShopItem.stats.cooldownSeconds);
        SetAbTestIntValue(weaponShopItem.swrveID, "stats.maxClip", ref weaponShopItem.stats.maxClip);

        // Each attachment and pattern is updated under its own swrveID, using the same cast to
        // reach the ShopItem overload.
        foreach(CustomisationMgr.WeaponAttachment attachment in weaponShopItem.attachments)
        {
            UpdateWithAbTestValues((CustomisationMgr.ShopItem)attachment);
        }
        foreach (CustomisationMgr.WeaponPattern pattern in weaponShopItem.patterns)
        {
            UpdateWithAbTestValues((CustomisationMgr.ShopItem)pattern);
        }
    }

    /// <summary>
    /// Copies the raw text only when the attribute exists. Unlike the numeric helpers, this step
    /// has no parsing that can fail.
    /// </summary>
    private void SetAbTestStringValue(string itemId, string attribute, ref string strVar)
    {
        string value = AllAbTestData.GetAsString(itemId, attribute);
        if (value != null)
        { strVar = value; }
    }

    /// <summary>
    /// Walks every district, tower and floor, and overrides each floor's great-time cutoff and
    /// completion XP. The key is the same floor id that GetFloorTimeLimit builds.
    /// </summary>
    public void UpdateWithAbTestValues(System.Collections.Generic.IEnumerable<CustomisationMgr.DistrictRatingData> districts)
    {
        foreach (CustomisationMgr.DistrictRatingData district in districts)
        {
            foreach (CustomisationMgr.TowerRatingData tower in district.towerRatingDatas)
            {
                foreach (CustomisationMgr.FloorRatingData floor in tower.floorRatingDatas)
                {
                    string floorId = new AnalyticsAttributes.FloorId(district.districtNumber, tower.towerNumber, floor.floorNumber, false).TextValue;
                    SetAbTestFloatValue(floorId, "greatTimeCutoff", ref floor.greatTimeCutoff);
                    SetAbTestIntValue(floorId, "floorCompleteXP", ref floor.floorCompleteXP);
                }
            }
        }
    }

    /// <summary>
    /// Writes through the ref only after a successful parse, so the caller's field keeps its prior
    /// value when the test is missing or malformed.
    /// </summary>
    private void SetAbTestIntValue(string itemId, string attribute, ref int intVar)
    {
        int? value = AllAbTestData.GetAsInt(itemId, attribute);
        if (value.HasValue)
        { intVar = value.Value; }
    }

    private void SetAbTestFloatValue(string itemId, string attribute, ref float floatVar)
    {
        float? value = AllAbTestData.GetAsFloat(itemId, attribute);
        if (value.HasValue)
        { floatVar = value.Value; }
    }

    /// <summary>
    /// Parses the text into CurrencyType without regard to letter case. An unknown name makes
    /// Enum.Parse throw; the error is logged and the field is left unchanged. Enum.Parse also
    /// accepts a numeric string.
    /// </summary>
    private void SetAbTestCurrencyTypeValue(string itemId, string attribute, ref CurrencyType enumVar)
    {
        string value = AllAbTestData.GetAsString(itemId, attribute);
        if (value == null)
        { return; }

        try
        {
            enumVar = (CurrencyType)Enum.Parse(typeof(CurrencyType), value, true);
        }
        catch
        {
            ("AB-test CurrencyType value could not be parsed: " + value).LogErrorTime();
        }
    }

    #endregion
}
