/*
 * Data asset giving a player's default loadout by string identifiers (name, vest, tattoo,
 * accessory, and weapon with level, pattern and attachments), plus combat multipliers and vest
 * shield values.
 */
using UnityEngine;

public class DefaultPlayerConfiguration : ScriptableObject
{
    public string PlayerName;

    public string Vest;
    public string Tattoo;
    public string Accessory;

    // Weapon.
    public string WeaponTag;
    public int WeaponLevel;
    public string WeaponPattern;
    public string[] WeaponAttachments;

    // Overrides of combat parameters.
    public float DamageMultiplier;
    public float DamageTakenMultiplier;

    public float PunchPowerMultiplier;
    public float KickPowerMultiplier;

    public int VestShieldHealth;
    public int VestShieldDurability;
}
