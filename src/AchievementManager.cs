/*
 * Tracks achievement progress. Once the customisation object appears, it builds one Challenge per
 * configured achievement item, restores saved progress, and forwards gameplay events to the
 * achievements not yet completed. Progress is stored as pipe-separated text in PlayerPrefs on
 * pause, on quit and after Clear. NetLoad can fetch text in the same format from a server and pass
 * it to Load. While no achievements exist, Update retries initialisation every frame, so the order
 * of scene setup does not matter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

public class AchievementManager : SingletonBehaviour<AchievementManager>
{
	private const string loadlink = "http://203.0.113.10/FightBack_server/Game_data_sl/load_main.php";
	
	public ChallengeFactory factory = null;
	
	/// <summary>
	/// allAchievements holds every challenge and is used for saving and for lookup by reference.
	/// activeAchievements holds only the challenges still receiving events, and it shrinks as they
	/// complete.
	/// </summary>
	private List<Challenge> allAchievements = new List<Challenge>();
	private List<Challenge> activeAchievements = new List<Challenge>();
	
	private static System.Collections.Generic.Dictionary<string, int> ov;

	private string AchievementSaveDataKey = "AchievementState";
	
	#region MonoBehaviour
	
	void Start ()
	{
		// Register for events.
		SingletonBehaviour<EventDistributor>.Instance.RegisterDelegate(RecieveEvent);
	}

	/// <summary>
	/// Returns without doing anything if the customisation object or manager is not ready yet;
	/// Update calls it again on the next frame.
	/// </summary>
	void InitAchievementManager()
	{
		GameObject gameObject = GameObject.Find("CustomisationCentralStandalone");
		if(gameObject == null)
			return;
		
		CustomisationMgr customisationMgr = CustomisationMgr.GetFromCustomisationCentral();
		if (customisationMgr == null)
			return;
		
		foreach(CustomisationMgr.ChallengeItem item in customisationMgr.allAchievementItems)
		{
			Challenge achievement = factory.CreateChallenge(item);
			achievement.OnPartialComplete += ProgressAchievement;
			achievement.OnComplete += ProgressAchievement;
			allAchievements.Add(achievement);
			
			if(!achievement.Completed)
				activeAchievements.Add(achievement);
		}

		// Load runs only after every challenge is created, because it matches saved records by
		// reference against allAchievements. A missing key yields an empty string, which makes
		// Load write a fresh save.
		Load(PlayerPrefs.GetString(AchievementSaveDataKey));
	}
	
	public void InitGameCenter()
	{
		
	}
	
	void Update()
	{
		// If the configuration has no achievement items, the list stays empty and initialisation
		// is retried every frame.
		if (allAchievements != null && allAchievements.Count == 0)
		{
			InitAchievementManager();
		}
	}
	
	/// <summary>
	/// Recieves an event.
	/// </summary>
	private void RecieveEvent(GameplayEvent cEvent)
	{
		// Iterates by index because completed entries are removed inside the loop. RemoveAt(i--)
		// steps back so the element that shifts into slot i is not skipped.
		for (int i = 0; i < activeAchievements.Count; i++)
		{			
			// First find whether the aquired challenges can actually accept our event.
			if(activeAchievements[i].AcceptTypes.FindIndex(x => x == cEvent.type) >= 0)
			{				
				// Recieve our event for those and remember if they completed.
				Challenge.CompleteStatus status = activeAchievements[i].RecieveEvent(cEvent);
				
				// If it completed we need to remove the completed challenge.
				if(status == Challenge.CompleteStatus.Complete)
					activeAchievements.RemoveAt(i--);
			}
		}
	}
	
	/// <summary>
	/// Called on the callback of a partial or full completion of an Challenge.
	/// </summary>
	private void ProgressAchievement(Challenge challenge)
	{	
		// Calculate percent complete.
		float percentComplete = (float)(challenge.SuccessesRequired - challenge.SuccessesLeft)  / (float)challenge.SuccessesRequired * 100.0f;
		
		// Cap the percentage just to be sure.
		if(percentComplete > 100.0f)
			percentComplete = 100.0f;
		
		// With a positive requirement, a negative value means SuccessesLeft exceeded
		// SuccessesRequired. The value is only logged.
		if(percentComplete < 0.0f)
			("Achievement " + challenge.Reference + " logged a wrong percentage complete: " + percentComplete).LogErrorTime();
	}
	
	/// <summary>
	/// Unregisters from the event distributor and detaches the progress handlers, so neither the
	/// challenges nor the distributor keep references to this destroyed object.
	/// </summary>
	private void OnDestroy()
	{
		if(SingletonBehaviour<EventDistributor>.Instance != null)
		    SingletonBehaviour<EventDistributor>.Instance.UnregisterDelegate(RecieveEvent);
		
		if (allAchievements != null)
	    {
	        foreach (Challenge challenge in allAchievements)
			{
				challenge.OnPartialComplete -= ProgressAchievement;
				challenge.OnComplete -= ProgressAchievement;
			}
		}
	}
	
	/// <summary>
	/// Saves only when the app is being paused, not when it resumes.
	/// </summary>
	private void OnApplicationPause(bool didPause)
	{
		if(didPause)
			Save ();
	}
	
	private void OnApplicationQuit()
	{
		Save ();
	}
	
	#endregion
	
	#region General
	
	/// <summary>
	/// Writes nothing until achievements exist, so an early pause cannot overwrite saved progress
	/// with an empty record. The format is "Version|3|Timestamp|&lt;UTC
	/// time&gt;|Achievement|&lt;reference&gt;|SuccessesLeft|&lt;count&gt;", with the last four
	/// fields repeated for each challenge; Load reads them back in steps of four.
	/// </summary>
	private void Save()
	{
		if(allAchievements == null || allAchievements.Count == 0)
			return;

        // Step 1 we need the header
        int version = 3;
        string challengeStateText = "Version|"+version+"|Timestamp|"+System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
			
		// Step 2 we gather all the affected Challenges
        foreach (Challenge challenge in allAchievements)		
            challengeStateText += ("|Achievement|" + challenge.Reference + "|SuccessesLeft|" + challenge.SuccessesLeft);

		// Store the string in the player prefs.
		PlayerPrefs.SetString(AchievementSaveDataKey, challengeStateText);
		PlayerPrefs.Save();
	}

    /// <summary>
    /// Coroutine that posts the player's id and channel, then polls every frame until the request
    /// errors, completes, or 4 seconds of real time pass. On a timeout or error nothing is loaded.
    /// For a completed response, the "data" JSON field is passed to Load in the save format.
    /// </summary>
    public IEnumerator NetLoad()
    {

        CustomisationPlayer cplayer = CustomisationPlayer.GetPersistentInstance();

        WWWForm form = new WWWForm();

        form.AddField("playerid", cplayer.GetUserId);
        form.AddField("channel", cplayer.GetChanel);
        form.AddField("style", "ACHIEVE2");

        WWW www = new WWW(loadlink, form);

        float startTime = Time.realtimeSinceStartup;
        while (true)
        {
            if (www.error != null)
            {
                break;
            }
            if ((Time.realtimeSinceStartup - startTime) > 4)
            {
                break;
            }
            if (www.isDone && www.error == null)
            {

                string loadString = null;//server initially
                try
                {
                    JsonData  jsondatatext=JsonMapper.ToObject(www.text);
                    JsonData playertempdata = jsondatatext["data"];
                    if (playertempdata != null)
                        loadString = playertempdata.ToString();
                }
                catch (System.Exception e)
                {
                    ("Achievement data could not be read: " + e.Message).LogErrorTime();
                }

                if (loadString != null)
                    Load(loadString);
                break;

            }
            yield return null;
        }
    }
	
	/// <summary>
	/// Scans tokens left to right. Version and Timestamp each consume two tokens, Achievement
	/// consumes four, and any other token is skipped one at a time. For example,
	/// "Version|3|Achievement|A|SuccessesLeft|2" sets A to 2 left. With version 1 or 2, the saved
	/// count is ignored and A is reset to its full requirement.
	/// </summary>
	private void Load(string values)
	{
		string challengeSaveData = values;
		
		// An empty value means nothing has been saved yet, so the current state is written out as
		// the first save.
		if(challengeSaveData == string.Empty)
		{
			Save();
			return;
		}

		int loadedVersion = -1;
		var loadedTimestamp = System.DateTime.MinValue;
		string[] splitString = challengeSaveData.Split(new char[] {'|'});
		int length = splitString.Length;
		
		int index = 0;
		while(index < length)
		{	
			switch(splitString[index])
			{
				case "Version":
					int parsedVersion;
					if( index + 1 >= length || !int.TryParse(splitString[ index + 1 ], out parsedVersion) )
					{
						("Version number could not be read").LogErrorTime();
						index += 2;
						break;
					}
					loadedVersion = parsedVersion;
					// An unknown version is only logged and parsing continues. Any version of 3 or
					// more still reads the saved counts.
					if( loadedVersion != 1 && loadedVersion != 2 && loadedVersion != 3 )
					{
						("Version number mismatch expected 3 got " + loadedVersion).LogErrorTime();
					}
					index += 2;
					break;
                case "Timestamp":
                    System.DateTime parsedTimestamp;
                    if(index + 1 < length && System.DateTime.TryParse(splitString[index + 1], CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTimestamp))
                        loadedTimestamp = parsedTimestamp;
                    index += 2;
                    break;
                case "Achievement":
                    // A truncated Achievement record at the end of the text is skipped by jumping
                    // past the end of the array.
                    if(index + 1 >= length)
                    {
                        index += 4;
                        break;
                    }
                    string reference = splitString[index + 1];
                    int successesLeft = 0;
                    
                    // Records whose reference matches no configured challenge are skipped.
                    Challenge challenge = FindChallengeByRef(reference);

                    if(challenge != null)
                    {
                        if(loadedVersion >= 3)
                        {
                            if(index + 3 < length && int.TryParse(splitString[index + 3], out successesLeft))
                                challenge.SetSuccessesLeft(successesLeft);
                        }
                        else
                        {
                            successesLeft = challenge.SuccessesRequired;
                            challenge.SetSuccessesLeft(successesLeft);
                        }
                    }

					index += 4;
                    break;
				default://skip
					index ++;
					break;
			}
        }
    }
	
	#endregion
	
	#region Challenge Specific
	
	/// <summary>
	/// Applies a saved successes count and time to the challenge with this reference and marks it
	/// as loaded. Returns null when no challenge matches.
	/// </summary>
	private Challenge LoadChallenge(string reference, int successesLeft = 0, float timeTaken = 0)
	{
        Challenge challenge = FindChallengeByRef(reference);
            
        if(challenge != null)
        {
            challenge.SetSuccessesLeft(successesLeft);
            challenge.SetTimeTaken(timeTaken);
			challenge.Loaded = true;
		}
		return challenge;
	}
	
	private Challenge FindChallengeByRef(string reference)
    {
        foreach (Challenge challenge in allAchievements)
        {
            if (challenge.Reference == reference)
                return challenge;
        }
        
        // Achievement wasn't found :(
        return null;
	}

	/// <summary>
	/// Hard-resets every challenge and then saves, so the reset survives a restart. SwitchClear
	/// below resets without saving.
	/// </summary>
	public void Clear()
	{
		if(allAchievements == null)
			return;
		foreach(Challenge challenge in allAchievements)
		{
			challenge.HardReset();
		}

		Save();
	}

	public void SwitchClear()
	{
		if(allAchievements == null)
			return;
		foreach(Challenge challenge in allAchievements)
		{
			challenge.HardReset();
		}
	}

	#endregion
}
