/*
 * Keeps the player's maximum and current health, raises HealthChanged when current health changes,
 * and persists both in PlayerPrefs under the class's type name. Current health lives shifted by
 * mEncryptKey and is reached through mm_currentHealth. Save writes a versioned, pipe-separated
 * string; Load reads it through LoadVer1 and otherwise falls back to LoadVer0, which reads two
 * older float keys. MaxHealth is not serialized and starts at -1, and Save logs and writes nothing
 * while it is not positive, so Reset or Load has to set it first.
 */
using UnityEngine;
using System;
using System.Globalization;

[Serializable]
public class PlayerSaveData
{
	/// <summary>
	/// Separates every field of the saved string; invariant-culture floats never contain it, so
	/// values split back cleanly.
	/// </summary>
	private static char splitter = '|';

    public System.Action HealthChanged = null;
    
    public float StartingHealth = 100;
    [NonSerialized]
    public float MaxHealth = -1;
	private float m_currentHealth = -1;

	private float mEncryptKey = 61.5f;

	/// <summary>
	/// Setting 100 stores 38.5 and reading adds 61.5 back; the initial -1 in the field reads as
	/// 60.5.
	/// </summary>
	private float mm_currentHealth {
		get {
			return m_currentHealth + mEncryptKey;
		}
		set {
			m_currentHealth = value - mEncryptKey;
		}
	}
	
	public float CurrentHealth
	{
		get
		{
			return mm_currentHealth;
		}
		set
		{
			// HealthChanged fires only when the stored value differs, so assigning the same health
			// twice raises it once.
			float prev = mm_currentHealth;
			mm_currentHealth = value;

			if(prev != mm_currentHealth) {
				if(HealthChanged != null) {
					HealthChanged();
				}
			}
		}
	}
	
	public float HealthFactor
	{
		get
		{
			return CurrentHealth / MaxHealth;
		}
	}
	
	/// <summary>
	/// Example: at 90 of max 100, adding 25 clamps to 100 and adding -120 clamps to 0; each call
	/// also saves.
	/// </summary>
	public void AddHealth(float amount)
	{
        CurrentHealth = Mathf.Clamp(CurrentHealth + amount, 0, MaxHealth);
        Save();
	}
	
	public void Reset()
	{
		CurrentHealth = StartingHealth;
		MaxHealth = StartingHealth;

		if (MaxHealth <= 0)
		{
			NTExtensions.LogErrorTime("Max Health assigned " + MaxHealth + " in Reset()");
		}

		Save();
	}

    /// <summary>
    /// Same health reset as Reset, but without the MaxHealth check or the save.
    /// </summary>
    public void UgcaddBlood()
    {
        CurrentHealth = StartingHealth;
        MaxHealth = StartingHealth;
    }

    public void Load()
	{
		string ver_string_old = PlayerPrefs.GetString(this.GetType().ToString());

		if(!string.IsNullOrEmpty(ver_string_old)) {
			string[] data_split = ver_string_old.Split(splitter);

			// A missing or different version falls through to LoadVer0; a non-numeric version
			// field makes int.Parse throw.
			if(data_split[0] == "Ver") {
			if(data_split.Length > 1) {
					if(int.Parse(data_split[1]) == 1) {
						LoadVer1(data_split);
						return;
					}
				}
			}
		}

		//Try the origional version	
		LoadVer0();
	}

	public void Save()
	{
		if (MaxHealth <= 0)
		{
			NTExtensions.LogErrorTime("Max Health Saving as as " + MaxHealth + " in Save()");
			return;
		}

		string data_string;
		int output_version = 1;

		// Produces for example "Ver|1|MaxHealth|100|CurrentHealth|100".
		data_string = "Ver" + splitter + output_version;
		data_string += splitter + "MaxHealth" + splitter + MaxHealth.ToString(CultureInfo.InvariantCulture);
		data_string += splitter + "CurrentHealth" + splitter + CurrentHealth.ToString(CultureInfo.InvariantCulture);

		PlayerPrefs.SetString(this.GetType().ToString(), data_string);
	}

	private void LoadVer1(string[] data)
	{
		// Reads key/value pairs in steps of 2, so "Ver" at 0 skips its value at 1; an unknown key
		// logs and ends the loop, leaving later fields unread.
		for(int index = 0; data.Length > 1 && index < data.Length; index += 2) {
			switch(data[index]) {
			case "MaxHealth":
					// Parsing uses the invariant culture, matching the culture Save uses to
					// format the floats.
					MaxHealth = float.Parse(data[index + 1], CultureInfo.InvariantCulture);
					if (MaxHealth <= 0)
					{
						NTExtensions.LogErrorTime("Max Health read as " + MaxHealth + " in LoadVer1 ");
					}
					break;
			case "CurrentHealth":
				// Assigns the backing property, not CurrentHealth, so no event fires per field;
				// one HealthChanged is raised after the loop.
				mm_currentHealth = float.Parse(data[index + 1], CultureInfo.InvariantCulture);
				break;
			case "Ver":
				break;
			default:
				NTExtensions.LogErrorTime("Failed to load PlayerSaveData");
				index = data.Length;
				break;
			}
		}
		if(HealthChanged != null) {
			HealthChanged();
		}
	}

	private void LoadVer0()
	{
		// Missing keys fall back to StartingHealth; assigning CurrentHealth here can raise
		// HealthChanged.
		MaxHealth = PlayerPrefs.GetFloat("player.health.max", StartingHealth);
		if (MaxHealth <= 0)
		{
			NTExtensions.LogErrorTime("Max Health read as " + MaxHealth + " in LoadVer0");
		}
		CurrentHealth = PlayerPrefs.GetFloat("player.health.current", StartingHealth);
	}
}
