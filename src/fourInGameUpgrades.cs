/*
 * Serializable upgrade option with ID, prices and sprite; it counts as a coin purchase whenever
 * coinPrice is positive.
 */
using System;
using UnityEngine;

[Serializable]
public class fourInGameUpgrades
{
    public string SwriveID;
    public int coinPrice;
    public int goldPrice;
    public bool ifcoins
    {
        get 
        {
            if (coinPrice > 0)
            {
                return true;
            }
            return false;
        }
    }
    public string Sprite;

}
