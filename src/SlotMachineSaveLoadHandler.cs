#define NT_NOT_GOLDMASTER

using UnityEngine;

using System;
using System.Text;
using System.Globalization;

/// <summary>
/// Keeps the slot machine's counters, timestamps and earnings in one PlayerPrefs entry, written as
/// "KEY|VALUE" pairs joined by '|' and then encrypted.
/// </summary>
public class SlotMachineSaveLoadHandler
{
	/* Note! 
	 * To later versions, append to the save. Do not reset the version numbering.
	 * Maybe in very rare and special cases, this is allowed, but it should be avoided if
	 * you rely on the savestring being in a certain format
	 * 
	 * If there have to be a breaking change in the save format, use 
	 * the versioning to support your old save data as well. Try as possible
	 * to allow the player to not lose data. */

	private const string saveLoadKey = "SlotMachineData";
	private const string secretKey = "YOUR_SECRET_KEY";
	
	private CultureInfo culture = CultureInfo.InvariantCulture;
	// -------------------------------------------------
	// vars that can be changed
	public int attemptsLeft { get; set; }
	
	// -------------------------------------------------
	// meta vars
	private int version { get; set; }
	public DateTime LastTimeUsed { get; set; }
	public DateTime LastTimeOpened { get; set; } // NOTE! The last time that the slot machine dialog was opened. WHen self-activated, it ref LastTimeACtivated
	public DateTime LastTimeFreeAttemptGiven { get; set; }
	public int TotalAmountSlotMachineUsed { get; set; }
	public float AverageHoursBetweenUses
	{
		get
		{
			// Divides by OpenedCount, so with zero opens this gives infinity or NaN rather than
			// throwing, because the division is floating point.
			return (float)(LastTimeOpened-FirstTimeOpened).TotalHours/OpenedCount;
		}
	}
	
	public DateTime FirstTimeOpened { get; private set; }
	public int OpenedCount { get; set; }
	public double MinHoursBetweenOpen { get; set; }
	public double MaxHoursBetweenOpen { get; set; }

	public double MinHoursBetweenOpenWithMultiplier { get; set; }
	public double MaxHoursBetweenOpenWithMultiplier { get; set; }
	public TimeSpan AccumulatedTimeOpenWithMultiplier { get; set; }
	
	public double AverageHoursBetweenOpenWithMultiplier
	{
		get
		{
			// With OpenedCount at zero this yields NaN or infinity, since TotalHours is a double.
			return AccumulatedTimeOpenWithMultiplier.TotalHours/OpenedCount; 
		}
	}
	public int OpenedCountInARowWithMultiplier { get; set; }
	
	public bool HasUsedFreeAttempt { get; set; }
	public bool HasGivenFreeAttempt { get; set; }
		
	public float RewardMultiplier { get; set; }
	public int FreeAttemptsGiven { get; set; }
	
	// -----------------------------------------
	// Meta Data
	public int TotalSlotGoldEarned { get; set; }
	public int TotalSlotCashEarned { get; set; }
	public int TotalSlotCashSpent { get; set; }
	// -------------------------------------------------
	
	public static void Clear()
	{
		// Saving an empty string makes the next Load take the first-time path and apply the
		// defaults.
		PlayerPrefs.SetString(saveLoadKey, string.Empty);
        PlayerPrefs.Save();
	}
	
	public void Load()
	{
		// GetString returns an empty string when the key is missing, so a fresh install and a
		// cleared save are handled the same way.
		string readData = PlayerPrefs.GetString(saveLoadKey);
		// first time playing the game
		if(string.IsNullOrEmpty(readData))
		{
			LoadDefaultValues();
			return;
		}
		
		// our saveString format is either:
		//"Encrypted|BASE64STRING" or
		// a list of "KEY|VALUE" pairs joined by '|', starting with "Version|VERSIONNUMBER"
		
		// Decrypt the save string.
		if(readData.StartsWith("Encrypted|"))
		{
			// Standard base64 has no '|', so a well-formed encrypted entry splits into exactly two
			// parts.
			string[] splittedArray = readData.Split(new []{'|'});
			// Any other part count leaves readData as the raw "Encrypted|..." text, so LoadV1
			// meets an unknown key and falls back to the defaults.
			if(splittedArray.Length == 2)
			{
				string encodedDataString = splittedArray[1];
				readData = SaveLoadEncryption.Decrypt(encodedDataString, secretKey, true);
			}
		}		
		
		// Plain, unencrypted saves also reach this parse, which keeps older unencrypted data
		// readable.
		LoadV1(readData);
	}
	
	/// <summary>
	/// Reads key/value pairs in any order; keys that are not present keep their current values.
	/// </summary>
	private void LoadV1(string loadString)
	{
		string[] splittedArray = loadString.Split(new []{'|'});
		int arrayLength = splittedArray.Length;
		int v1StartPos = 0; // the position in the splittedArray where the version information start. First index if no version number was tagged
		
		// First read all data from the array.
		// Will be true when an entry is met that this version
		// does not understand, e.g. an error in the save string
		// or new data from a newer version.
		// COPY THIS TO THE NEW LOAD HANDLER TO BACKWARDS SUPPORT THE DATA
		version = -1; // always allow tag in v1 and set it correctly
		bool hasReadAllData = false;

		// Each known key consumes two slots. A key in the last slot makes the v1StartPos+1 read
		// throw IndexOutOfRangeException.
		while(v1StartPos < arrayLength && hasReadAllData == false)
		{
			string str = splittedArray[v1StartPos];
			switch (str)
			{
				// Values are written with the invariant culture, so parsing with it keeps a ','
				// decimal separator from breaking the round trip.
				case "Version": version = int.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "AttemptsLeft": attemptsLeft = int.Parse(splittedArray[v1StartPos+1]); v1StartPos += 2; break;
				case "LastTimeUsed": LastTimeUsed = DateTime.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "LastTimeFreeAttemptGiven": LastTimeFreeAttemptGiven = DateTime.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;	
				case "TotalAmountSlotMachineUsed": TotalAmountSlotMachineUsed = int.Parse(splittedArray[v1StartPos+1]); v1StartPos += 2; break;
				case "OpenedCount": OpenedCount = int.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "FirstTimeOpened": FirstTimeOpened = DateTime.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "LastTimeOpened": LastTimeOpened = DateTime.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				// note! These bools shouldn't be localized when parsed
				case "HasGivenFreeAttempt": HasGivenFreeAttempt = bool.Parse(splittedArray[v1StartPos+1]); v1StartPos += 2; break;
				case "HasUsedFreeAttempt": HasUsedFreeAttempt = bool.Parse(splittedArray[v1StartPos+1]); v1StartPos += 2; break;
				case "RewardMultiplier": RewardMultiplier = float.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "FreeAttemptsGiven": FreeAttemptsGiven = int.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "MinHoursBetweenOpen": MinHoursBetweenOpen = double.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "MaxHoursBetweenOpen": MaxHoursBetweenOpen = double.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "MinHoursBetweenOpenWithMultiplier": MinHoursBetweenOpenWithMultiplier = double.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "MaxHoursBetweenOpenWithMultiplier": MaxHoursBetweenOpenWithMultiplier = double.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;				
				case "OpenedCountInARowWithMultiplier": OpenedCountInARowWithMultiplier = int.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				// TimeSpan.ToString() and TimeSpan.Parse use the constant "c" format, so this pair
				// round-trips without a culture.
				case "AccumulatedTimeOpenWithMultiplier": AccumulatedTimeOpenWithMultiplier = TimeSpan.Parse(splittedArray[v1StartPos+1]); v1StartPos += 2; break;
				case "TotalSlotGoldEarned": TotalSlotGoldEarned = int.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "TotalSlotCashEarned": TotalSlotCashEarned = int.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				case "TotalSlotCashSpent": TotalSlotCashSpent = int.Parse(splittedArray[v1StartPos+1], culture); v1StartPos += 2; break;
				// An unknown key stops the scan and resets every field, so values already read
				// from the same string are thrown away.
				default : hasReadAllData = true; break;
			}
		}
		
		// A save without a Version tag is an older v1 save.
		if(version == -1)
		{
			version = 1;
		}
		
		if(hasReadAllData)
		{
			LoadDefaultValues();
		}
	}
	
	public void Save()
	{
		// Save to our newest version
		string newSaveString = string.Empty;
		// Only version 1 has a writer. For any other version the empty string is encrypted and
		// stored.
		switch (version)
		{
			case 1: 
				newSaveString = SaveV1(); 
				break;
		}
		
		// encrpyt the save string
		string encodedSaveString = "Encrypted|" + SaveLoadEncryption.Encrypt(newSaveString, secretKey, true);
		PlayerPrefs.SetString(saveLoadKey, encodedSaveString);
        PlayerPrefs.Save();
	}
	
	private string SaveV1()
	{
		StringBuilder sb = new StringBuilder();
		// Version must come first so older readers that expect the tag at the start still see it.
		sb.AppendFormat("Version|{0}", version.ToString());	
		sb.AppendFormat("|AttemptsLeft|{0}", attemptsLeft);
		sb.AppendFormat("|LastTimeUsed|{0}", LastTimeUsed.ToString(culture));
		sb.AppendFormat("|LastTimeFreeAttemptGiven|{0}", LastTimeFreeAttemptGiven.ToString(culture));	
		sb.AppendFormat("|TotalAmountSlotMachineUsed|{0}", TotalAmountSlotMachineUsed);
		sb.AppendFormat("|OpenedCount|{0}", OpenedCount);
		sb.AppendFormat("|FirstTimeOpened|{0}", FirstTimeOpened.ToString(culture));
		sb.AppendFormat("|LastTimeOpened|{0}", LastTimeOpened.ToString(culture));
		sb.AppendFormat("|HasUsedFreeAttempt|{0}", HasUsedFreeAttempt.ToString(culture));
		sb.AppendFormat("|HasGivenFreeAttempt|{0}", HasGivenFreeAttempt.ToString(culture));
		sb.AppendFormat("|RewardMultiplier|{0}", RewardMultiplier.ToString(culture));
		sb.AppendFormat("|FreeAttemptsGiven|{0}", FreeAttemptsGiven.ToString(culture));
		sb.AppendFormat("|MinHoursBetweenOpen|{0}", MinHoursBetweenOpen.ToString(culture));
		sb.AppendFormat("|MaxHoursBetweenOpen|{0}", MaxHoursBetweenOpen.ToString(culture));
		sb.AppendFormat("|MinHoursBetweenOpenWithMultiplier|{0}", MinHoursBetweenOpenWithMultiplier.ToString(culture));
		sb.AppendFormat("|MaxHoursBetweenOpenWithMultiplier|{0}", MaxHoursBetweenOpenWithMultiplier.ToString(culture));
		// Uses the culture-free TimeSpan format to match the TimeSpan.Parse call in LoadV1.
		sb.AppendFormat("|AccumulatedTimeOpenWithMultiplier|{0}", AccumulatedTimeOpenWithMultiplier.ToString());
		sb.AppendFormat("|OpenedCountInARowWithMultiplier|{0}", OpenedCountInARowWithMultiplier.ToString(culture));
		sb.AppendFormat("|TotalSlotGoldEarned|{0}", TotalSlotGoldEarned.ToString(culture));
		sb.AppendFormat("|TotalSlotCashEarned|{0}", TotalSlotCashEarned.ToString(culture));
		sb.AppendFormat("|TotalSlotCashSpent|{0}", TotalSlotCashSpent.ToString(culture));

		return sb.ToString();
	}
			
	/// <summary>
	/// LastTimeUsed, LastTimeOpened, LastTimeFreeAttemptGiven and RewardMultiplier are not reset
	/// here and keep their earlier values.
	/// </summary>
	private void LoadDefaultValues()
	{	
		version = 1;
		attemptsLeft = 0;// free attempts
		
		HasUsedFreeAttempt = false;
		HasGivenFreeAttempt = false;

		TotalAmountSlotMachineUsed = 0;
		OpenedCount = 0;
		FirstTimeOpened = DateTime.UtcNow;

		// Starting the minimum at infinity and the maximum at 0 lets the first recorded gap
		// replace both.
		MinHoursBetweenOpen = double.PositiveInfinity;
		MaxHoursBetweenOpen = 0;
		
		MinHoursBetweenOpenWithMultiplier = double.PositiveInfinity;
		MaxHoursBetweenOpenWithMultiplier = 0;
		
		AccumulatedTimeOpenWithMultiplier = new TimeSpan(0);
		OpenedCountInARowWithMultiplier = 0;
			
		FreeAttemptsGiven = 0;
		
		TotalSlotGoldEarned = 0;
		TotalSlotCashEarned = 0;
		TotalSlotCashSpent = 0;
	}
}
