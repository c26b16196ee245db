/*
 * Stores A/B test values as uid-keyed entries, each holding a map from attribute name to raw
 * string, and converts those strings to typed nullable values on read. Every typed getter goes
 * through GetAsString, which returns null for a missing uid or attribute. Each TryParse then fails
 * on null, so an absent value and bad text both come back as null.
 */
using System.Collections.Generic;
using System.Globalization;

public class AbTestData
{
    /// <summary>
    /// Keeps a reference to the entry's attribute dictionary rather than copying it.
    /// </summary>
    public AbTestData(KeyValuePair<string, Dictionary<string, string>> entry)
    {
        Uid = entry.Key;
        Data = entry.Value;
    }

    public string Uid { get; private set; }
    public Dictionary<string, string> Data { get; private set; }
}

public class AbTestDataDict : Dictionary<string, AbTestData>
{
    public AbTestDataDict()
    { }
    /// <summary>
    /// Duplicate uids are skipped so that the first entry wins instead of Add throwing.
    /// </summary>
    public AbTestDataDict(Dictionary<string, Dictionary<string, string>> values)
    {
        foreach (KeyValuePair<string, Dictionary<string, string>> entry in values)
        {
            if (ContainsKey(entry.Key))
            { continue; }
            AbTestData abTestData = new AbTestData(entry);
            Add(abTestData.Uid, abTestData);
        }
    }

    /// <summary>
    /// Parses with NumberStyles.Float and the invariant culture, so "1.5e2" gives 150 on any device
    /// locale.
    /// </summary>
    public double? GetAsDouble(string resourceUid, string attributeName)
    {
        double doubleResult;
        if (!double.TryParse(GetAsString(resourceUid, attributeName), NumberStyles.Float, CultureInfo.InvariantCulture, out doubleResult))
        { return null; }
        return doubleResult;
    }

    public float? GetAsFloat(string resourceUid, string attributeName)
    {
        float floatResult;
        if (!float.TryParse(GetAsString(resourceUid, attributeName), NumberStyles.Float, CultureInfo.InvariantCulture, out floatResult))
        { return null; }
        return floatResult;
    }

    /// <summary>
    /// Uses the current culture and the default integer style, so only whole numbers parse; "2.5"
    /// returns null.
    /// </summary>
    public int? GetAsInt(string resourceUid, string attributeName)
    {
        int intResult;
        if (!int.TryParse(GetAsString(resourceUid, attributeName), out intResult))
        { return null; }
        return intResult;
    }

    /// <summary>
    /// bool.TryParse accepts "true" or "false" in any letter case; "1" or "yes" returns null.
    /// </summary>
    public bool? GetAsBool(string resourceUid, string attributeName)
    {
        bool boolResult;
        if (!bool.TryParse(GetAsString(resourceUid, attributeName), out boolResult))
        { return null; }
        return boolResult;
    }

    public string GetAsString(string resourceUid, string attributeName)
    {
        AbTestData abTestData;
        if (!this.TryGetValue(resourceUid, out abTestData))
        { return null; }

        string value;
        if (!abTestData.Data.TryGetValue(attributeName, out value))
        { return null; }

        return value;
    }
}
