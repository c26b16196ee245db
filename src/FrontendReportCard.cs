/*
 * A serializable record of one level's outcome for the frontend. It holds the result, location,
 * score and star counts, timings, and flags for completions, unlocks and new records.
 */
using System;
using UnityEngine;

[Serializable()]
public class FrontendReportCard
{
    // this is the result of the level to the frontend - i.e. success = 0, failure = 1
    public enum Result {
        Success = 0,
        Failure = 1
    };
    public Result result = Result.Failure;

    public int district = 1;
    public int tower = 1;
    public int floor = 1;
    public int score = 1151337;
    public int historicBestScore = 0;
    public int starCount = 0;
    public int scoreStarCount = 0;
    public TimeSpan levelTime = new TimeSpan(0, 3, 14);
    /// <summary>
    /// TimeSpan.MinValue is negative, so it is below every real level time.
    /// </summary>
    public TimeSpan historicBestLevelTime = TimeSpan.MinValue;
    public bool isTowerComplete = false;
    public bool isDistrictComplete = false;
    public bool isBossComplete = false;
    public bool isNewTowerUnlocked = false;
    public bool isNewDistrictUnlocked = false;
    /// <summary>
    /// Both unlock indices default to -1, unlike the location fields, which default to 1.
    /// </summary>
    public int whichDistrictUnlocked = -1;
    public int whichTowerUnlocked = -1;
    public bool isOutOfTime = false;
    public bool isReplayPlay = false;
    public bool isNewFastestTime = false;
    public bool isNewHighScore = false;

    public bool isFirstThreeStar = false;
}
