/*
 * Persists a player's Facebook login record in PlayerPrefs. Once the upgraded flag is set, Load
 * reads the record's own key. Otherwise it reads the customisation state string and sets the flag,
 * and in both cases it then saves, so later loads use the own key. Save writes the flag and then a
 * '|FacebookLoginHistory|' marker followed by the JSON from GetAsJSON. LoadDataInner finds that
 * marker in a '|'-separated string and passes the next element to SetFromJSON.
 */
using System;
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System.Globalization;

public class FacebookLoginHistory
{
    private const string CustomisationPlayerPrefKey = "CustomisationState";
    private const string FacebookHistoryPrefKey = "FacebookHistory";
    private const string FacebookHistoryUpgradedPrefKey = "FacebookHistoryUpgraded";

    public bool HasEverLoggedInToFacebook;
    public bool HasBeenAwardedFacebookIncentive;

    public DateTime FirstFacebookLogin;
    public DateTime MostRecentFacebookLogin;

    public bool HasBeenPromptedToLogInToFacebook;
    
    public bool HasFacebookHistoryBeenUpgraded;

    public void Load()
    {
        String HasUpgradedForFacebookStr = PlayerPrefs.GetString(FacebookHistoryUpgradedPrefKey, "False");
        // Boolean.Parse accepts the "True"/"False" text that Save writes; any other text throws
        // FormatException.
        HasFacebookHistoryBeenUpgraded = Boolean.Parse(HasUpgradedForFacebookStr);
            
        if (HasFacebookHistoryBeenUpgraded)
        {
            LoadDataInner(PlayerPrefs.GetString(FacebookHistoryPrefKey, string.Empty));
        }
        else

        {
            LoadDataInner(PlayerPrefs.GetString(CustomisationPlayerPrefKey, string.Empty));
            HasFacebookHistoryBeenUpgraded = true;
        }

        Save();
    }

    public void Save()
    {
        PlayerPrefs.SetString(FacebookHistoryUpgradedPrefKey, HasFacebookHistoryBeenUpgraded.ToString());
        
        string prefsString = string.Format("|FacebookLoginHistory|{0}", GetAsJSON());
        PlayerPrefs.SetString(FacebookHistoryPrefKey, prefsString);
    }

    public string GetAsJSON()
    {
        // Dates and flags are stored as strings in the current culture's format; dates are read back
        // in the current culture, then the invariant one, else as tick 0.
        var FirstLoginStr = Convert.ToString(FirstFacebookLogin);
        var MostRecentLoginStr = Convert.ToString(MostRecentFacebookLogin);

        var HasEverLoginStr = Convert.ToString(HasEverLoggedInToFacebook);
        var HasBeenAwardedStr = Convert.ToString(HasBeenAwardedFacebookIncentive);
        var HasBeenPromptedStr = Convert.ToString(HasBeenPromptedToLogInToFacebook);

        Dictionary<string, string> dict = new Dictionary<string, string>()
        {
            { "HasEverLoggedInToFacebook", HasEverLoginStr },
            { "HasBeenAwardedFacebookIncentive", HasBeenAwardedStr },
            { "FirstLoginDate", FirstLoginStr },
            { "MostRecentLoginDate",  MostRecentLoginStr },
            { "HasBeenPromptedToLogin", HasBeenPromptedStr }
        };

        var JSONblob = Json.Serialize(dict);
        return JSONblob;
    }

    public void SetFromJSON(string JSONblob)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(JSONblob);

        // A missing key falls back to false for a flag and to tick 0 for a date, so an empty JSON
        // object yields a cleared record.
        HasEverLoggedInToFacebook = GetBool(dict, "HasEverLoggedInToFacebook", false);
        HasBeenAwardedFacebookIncentive = GetBool(dict, "HasBeenAwardedFacebookIncentive", false);
        FirstFacebookLogin = GetDateTime(dict, "FirstLoginDate");
        MostRecentFacebookLogin = GetDateTime(dict, "MostRecentLoginDate");

        if (dict.ContainsKey("HasBeenPromptedToLogin"))
        {
            HasBeenPromptedToLogInToFacebook = GetBool(dict, "HasBeenPromptedToLogin", false);
        }
        else
        {
            HasBeenPromptedToLogInToFacebook = false;
        }
    }

    /// <summary>
    /// Convert.ToBoolean reads the "True"/"False" strings that GetAsJSON wrote; a missing key
    /// returns defaultValue.
    /// </summary>
    private bool GetBool(Dictionary<string, object> dict, string key, bool defaultValue)
    {
        bool boolVal = defaultValue;

        object jsonBlobVal;
        bool hasJsonvalue = dict.TryGetValue(key, out jsonBlobVal);
        if (hasJsonvalue)
        {
            boolVal = Convert.ToBoolean(jsonBlobVal);
        }

        return boolVal;
    }

    /// <summary>
    /// Returns tick 0 both when the key is absent and when neither parse succeeds, so callers
    /// cannot tell those cases apart.
    /// </summary>
    private DateTime GetDateTime(Dictionary<string, object> dict, string key)
    {
        DateTime val = new DateTime(0);

        object jsonBlobVal;
        bool hasJsonvalue = dict.TryGetValue(key, out jsonBlobVal);

        if (hasJsonvalue)
        {
            string s = Convert.ToString(jsonBlobVal, CultureInfo.InvariantCulture);
            if (!DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out val)
                && !DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out val))
            {
                val = new DateTime(0);
            }
        }

        return val;
    }

    /// <summary>
    /// Example: "|FacebookLoginHistory|{...}" splits into "", "FacebookLoginHistory" and "{...}",
    /// so the JSON is the element after the marker. Only the first marker is used, and text without
    /// the marker leaves every field unchanged.
    /// </summary>
    private void LoadDataInner(string loadStr)
    {
        int level = -1;
        DateTime print = DateTime.MinValue;

        string[] elements = loadStr.Split('|');
        for (int i = 0, c = elements.Length; i < c; ++i)
        {
            string e = elements[i];
            if (e == "FacebookLoginHistory")
            {
                string jsonStr = elements[i + 1];
                SetFromJSON(jsonStr);

                i += 2;
                break;
            }
        }
    }
}
