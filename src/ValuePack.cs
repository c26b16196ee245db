/*
 * Serializable description of a purchasable pack: display text, price and currency, gold and cash
 * amounts, and the content identifiers it grants. The constructor resolves each content identifier
 * against the CustomisationMgr catalogue and records matching vest, tattoo, weapon, upgrade,
 * attachment and pattern positions in the index lists. Attachments and patterns are searched only
 * on the first weapon already found, so the order of ContentSwrveIds matters. Price is kept as
 * text and parsed on every read.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[System.Serializable]
public class ValuePack
{
    /// <summary>
    /// Both price getters return this after logging an error when Price does not parse.
    /// </summary>
    private const int ErrorFallbackPrice = 999999;

    // Main screen stuff.
    public string NameLocalisationKey;
    public string DescriptionLocalisationKey;
    public string IconReference;

    // Buy stuff.
    public CurrencyType currencyType;
    public string Price;
    public bool CanBuyMoreThanOnce;

    // Content stuff.
    public string[] ContentSwrveIds;

    public int GoldContent;
    public int CashContent;
    public int StarPrice;

    public string SwrveID;

    public float PriceFloat
    {
        get
        {
            float val;
            // NumberStyles.Float allows a sign, a decimal point and an exponent but no thousands
            // separator. "4.99" gives 4.99, while "1,234.50" fails and yields the fallback.
            if (!float.TryParse(Price, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
            {
                NTExtensions.LogErrorTime(string.Format("Could not parse value pack {0} price as float: {1}", SwrveID, Price));
                val = ErrorFallbackPrice;
            }

            return val;
        }
    }

    public decimal PriceDecimal
    {
        get
        {
            decimal val;
            // NumberStyles.Currency also allows thousands separators, so "1,234.50" parses here to
            // 1234.50 even though PriceFloat rejects it.
            if (!decimal.TryParse(Price, NumberStyles.Currency, CultureInfo.InvariantCulture, out val))
            {
                NTExtensions.LogErrorTime(string.Format("Could not parse value pack {0} price as decimal: {1}", SwrveID, Price));
                val = ErrorFallbackPrice;
            }

            return val;
        }
    }

    // Prepopulate item indices.
    public string BottomSprite;
    public string BottomDescription;
    public string TitleSprite;
    public string TitleDescription;

    /// <summary>
    /// Filled by the constructor. weaponIndices and weaponUpgradeIndices are added in pairs, so the
    /// same position gives one weapon and its upgrade, with -1 meaning the base weapon.
    /// </summary>
    public List<int> vestIndices = new List<int>();
    public List<int> tattooIndices = new List<int>();
    public List<int> weaponIndices = new List<int>();
    public List<int> weaponUpgradeIndices = new List<int>();
    public List<int> attachmentIndices = new List<int>();
    public List<int> patternIndices = new List<int>();

    /// <summary>
    /// Counts only vests, tattoos and weapons; upgrades, attachments and patterns are not included.
    /// </summary>
    public int ItemCount
    {
        get { return vestIndices.Count + tattooIndices.Count + weaponIndices.Count; }
    }

    #region Population Functions

    /// <summary>
    /// Adds every clothing position whose identifier matches, so one id can add several entries.
    /// </summary>
    private void PopulateVestIndices(string swrveId)
    {
        CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();

        for (int i = 0; i < customisationMgr.allClothingItemTypes.Count; i++)
        {
            CustomisationMgr.GearItem vest = customisationMgr.allClothingItemTypes[i];

            if (vest.swrveID == swrveId)
            {
                vestIndices.Add(i);
            }
        }
    }

    private void PopulateTattooIndices(string swrveId)
    {
        CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();

        for (int i = 0; i < customisationMgr.allTattooItemTypes.Count; i++)
        {
            CustomisationMgr.GearItem tattoo = customisationMgr.allTattooItemTypes[i];

            if (tattoo.swrveID == swrveId)
            {
                tattooIndices.Add(i);
            }
        }
    }

    /// <summary>
    /// Stops at the first match across all weapons and checks each weapon before its upgrades. An
    /// id matching an upgrade records both the weapon's position and the upgrade's position.
    /// </summary>
    private void PopulateGunAndGunUpgradeIndices(string swrveId)
    {
        CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();

        for (int i = 0; i < customisationMgr.allWeaponTypes.Count; i++)
        {
            // If the main weapon matches the swrve id.
            CustomisationMgr.WeaponType weaponType = customisationMgr.allWeaponTypes[i];
            if (weaponType.swrveID == swrveId)
            {
                weaponIndices.Add(i);
                weaponUpgradeIndices.Add(-1);
                return;
            }

            // If an upgrade of a weapon matches the swrve id.
            for (int j = 0; j < weaponType.upgrades.Count; j++)
            {
                CustomisationMgr.WeaponUpgrade upgrade = weaponType.upgrades[j];
                if (upgrade.swrveID == swrveId)
                {
                    weaponIndices.Add(i);
                    weaponUpgradeIndices.Add(j);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Searches only the attachment list of the first resolved weapon, using the upgrade's own list
    /// when an upgrade was matched. If no weapon has been resolved yet, nothing is added.
    /// </summary>
    private void PopulateAttachments(string swrveId)
    {
        if (weaponIndices.Count <= 0)
        {
            return;
        }

        CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
        CustomisationMgr.WeaponType weaponType = customisationMgr.allWeaponTypes[weaponIndices[0]];

        List<CustomisationMgr.WeaponAttachment> attachments;
        if (weaponUpgradeIndices[0] != -1) attachments = weaponType.upgrades[weaponUpgradeIndices[0]].attachments;
        else attachments = weaponType.attachments;

        for (int i = 0; i < attachments.Count; i++)
        {
            CustomisationMgr.WeaponAttachment weaponAttachment = attachments[i];
            if (weaponAttachment.swrveID == swrveId)
            {
                attachmentIndices.Add(i);
            }
        }
    }

    /// <summary>
    /// Same lookup as PopulateAttachments, over the pattern lists.
    /// </summary>
    private void PopulatePatterns(string swrveId)
    {
        if (weaponIndices.Count <= 0)
        {
            return;
        }

        CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
        CustomisationMgr.WeaponType weaponType = customisationMgr.allWeaponTypes[weaponIndices[0]];

        List<CustomisationMgr.WeaponPattern> patterns;
        if (weaponUpgradeIndices[0] != -1) patterns = weaponType.upgrades[weaponUpgradeIndices[0]].patterns;
        else patterns = weaponType.patterns;

        for (int i = 0; i < patterns.Count; i++)
        {
            CustomisationMgr.WeaponPattern weaponPattern = patterns[i];
            if (weaponPattern.swrveID == swrveId)
            {
                patternIndices.Add(i);
            }
        }
    }

    #endregion

    /// <summary>
    /// ContentSwrveIds must not be null. Every id is tried against all five categories in this
    /// order. With a weapon id followed by an attachment id, the attachment is looked up on that
    /// weapon; if the attachment id comes first, no weapon has been found yet and it is skipped.
    /// </summary>
    public ValuePack(string NameLocalisationKey, string DescriptionLocalisationKey, string IconReference, CurrencyType currencyType, string Price, int StarPrice, bool CanBuyMoreThanOnce, string[] ContentSwrveIds, int GoldContent, int CashContent, string SwrveID, string BottomSprite, string BottomDescription, string TitleSprite, string TitleDescription)
    {
        this.NameLocalisationKey = NameLocalisationKey;
        this.DescriptionLocalisationKey = DescriptionLocalisationKey;
        this.IconReference = IconReference;
        this.currencyType = currencyType;
        this.Price = Price;
        this.StarPrice = StarPrice;
        this.CanBuyMoreThanOnce = CanBuyMoreThanOnce;
        this.ContentSwrveIds = ContentSwrveIds;
        this.GoldContent = GoldContent;
        this.CashContent = CashContent;
        this.SwrveID = SwrveID;

        this.BottomSprite = BottomSprite;
        this.BottomDescription = BottomDescription;
        this.TitleSprite = TitleSprite;
        this.TitleDescription = TitleDescription;

        foreach (string id in ContentSwrveIds)
        {
            Debug.Log(id);
            PopulateVestIndices(id);
            PopulateTattooIndices(id);
            PopulateGunAndGunUpgradeIndices(id);
            PopulateAttachments(id);
            PopulatePatterns(id);
        }
    }
}
