/*
 * Serializable data for one perk page: an ID, a title localization key and its upgrade options.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FourPerksInGame
{

    public string FourItemUniqueID;
    public string TitleTextDescriptionkey;
    [SerializeField]
    public List<fourInGameUpgrades> ThereButtonItemMessage = new List<fourInGameUpgrades>();
    
}
