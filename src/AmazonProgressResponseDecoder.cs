/*
 * Fills in a FriendProgressItem, given at construction, from a JSON progress response. Decode
 * checks each top-level key by substring for LifetimeProgress, WeeklyProgress, DailyGifts or
 * UtcNow. It hands each nested object to the matching static method of
 * AmazonProgressResponseSubdataDecoder, which copies the keys it knows onto the same item. If none
 * of those keys is present, the whole root is read as one flat weekly record. The item is changed
 * in place and returned by GetItem, so any field missing from the response keeps its earlier
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using Prime31;

public class AmazonProgressResponseDecoder : IProgressResponseDecoder
{
	/// <summary>
	/// Decode writes into this item and GetItem returns the same reference, so callers see the
	/// updates without copying anything back.
	/// </summary>
	FriendProgressItem progressItem;

	public AmazonProgressResponseDecoder( FriendProgressItem item )
	{
		progressItem = item;
	}

	public override FriendProgressItem GetItem()
	{
		return progressItem;
	}
	
	public override void Decode( string responseString )
	{
		// The literal text "null" counts as an empty response, and the item is left as it was.
		if( string.IsNullOrEmpty(responseString) || responseString == "null")
		{
			Debug.Log("AmazonResponseString is Null or Empty");
			return;			
		}
		
		//translates JSON string into dictionary
		Dictionary<string, object> root = JsonExtensions.dictionaryFromJson( responseString );

		if( root == null )
		{
			Debug.LogWarning( "AmazonResponseString could not be decoded from JSON" );
			return;
		}

		// Only top-level keys that name a known section set this, and only when their value is
		// non-null; unknown keys leave it false.
		bool foundTopLevelKeys = false;
		foreach (KeyValuePair<string,object> kvpTop in root)
		{
			// Contains, not equality, so any key with "LifetimeProgress" inside it matches; the
			// order of the checks decides which branch wins for a key that holds more than one
			// name.
			if( kvpTop.Key.Contains( "LifetimeProgress" ) )
			{
				if( kvpTop.Value != null )
				{
					// The value must be a JSON object; any other type throws InvalidCastException
					// from the cast.
					AmazonProgressResponseSubdataDecoder.DecodeLifetimeProgress( progressItem, (Dictionary<string, object>)kvpTop.Value );
					foundTopLevelKeys = true;
				}
			}
			else if( kvpTop.Key.Contains( "WeeklyProgress" ) )
			{
				if( kvpTop.Value != null )
				{
					AmazonProgressResponseSubdataDecoder.DecodeWeeklyProgress( progressItem, (Dictionary<string, object>)kvpTop.Value );
					foundTopLevelKeys = true;
				}
			}
			else if( kvpTop.Key.Contains( "DailyGifts" ) )
			{
				if( kvpTop.Value != null )
				{
					AmazonProgressResponseSubdataDecoder.DecodeDailyGifts( progressItem, (Dictionary<string, object>)kvpTop.Value );
					foundTopLevelKeys = true;
				}
			}
			else if( kvpTop.Key.Contains( "UtcNow" ) )
			{
				// The value is cast straight to string and parsed with the invariant culture.
				progressItem.serverTimestamp = DateTime.Parse( (string)kvpTop.Value, CultureInfo.InvariantCulture );
				foundTopLevelKeys = true;
			}
		}

		// The root itself is passed, so flat keys such as MaxEndless land in the weekly fields,
		// not in the lifetime maxEndless.
		if( foundTopLevelKeys == false )
		{
			// assume we're dealing with an old response (i.e. period 4)
			AmazonProgressResponseSubdataDecoder.DecodeWeeklyProgress( progressItem, root );
		}
	}
}

/// <summary>
/// Static helpers that each walk one dictionary and set only the fields whose keys they recognise,
/// skipping every other key; the abstract modifier only blocks creating instances.
/// </summary>
public abstract class AmazonProgressResponseSubdataDecoder
{
	/// <summary>
	/// Each value goes through ToString and then Convert.ToInt32, so both JSON numbers and numeric
	/// strings such as "12" work; "12.5" throws FormatException and a null value throws on
	/// ToString.
	/// </summary>
	public static void DecodeLifetimeProgress( FriendProgressItem progressItem, Dictionary<string, object> responseVars )
	{
		foreach (KeyValuePair<string,object> kvp in responseVars)
		{
			switch( kvp.Key )
			{
				case "MaxDistrict":
				{
					progressItem.maxDistrict = Convert.ToInt32 (kvp.Value.ToString());
					break;
				}
				case "MaxTower":
				{
					progressItem.maxTower = Convert.ToInt32 (kvp.Value.ToString());
					break;
				}
				case "MaxFloor":
				{
					progressItem.maxFloor = Convert.ToInt32 (kvp.Value.ToString());
					break;
				}
				case "MaxEndless":
				{
					progressItem.maxEndless = Convert.ToInt32 (kvp.Value.ToString());
					break;
				}
			}
		}
	}

	/// <summary>
	/// Keys without a prefix fill the current week's fields, and keys with the "Last" prefix fill
	/// the previous week's. MaxEndless here maps to weeklyEndless, not maxEndless.
	/// </summary>
	public static void DecodeWeeklyProgress( FriendProgressItem progressItem, Dictionary<string, object> responseVars )
	{
		foreach (KeyValuePair<string,object> kvp in responseVars)
		{
			switch( kvp.Key )
			{
			case "MaxEndless":
				{
					progressItem.weeklyEndless = Convert.ToInt32 (kvp.Value.ToString());
					break;
				}
			case "EnemiesKilled":
				{
					progressItem.weeklyEndlessEnemiesKilled = Convert.ToInt32 (kvp.Value.ToString());
					break;
				}
			case "PerksUsed":
				{
					progressItem.weeklyEndlessPerksUsed = Convert.ToInt32 (kvp.Value.ToString());
					break;
				}
			case "UpdatedAt":
				{
						// The parsed clock value is kept as it is, and only its Kind is marked
						// Utc; no time-zone shift is applied.
						progressItem.weeklyEndlessSubmitTimestamp = DateTime.SpecifyKind( Convert.ToDateTime(kvp.Value.ToString(), CultureInfo.InvariantCulture ), DateTimeKind.Utc );
						break;
				}
			case "LastMaxEndless":
				{
					progressItem.lastWeeklyEndless = Convert.ToInt32 (kvp.Value.ToString());
					break;
				}
			case "LastEnemiesKilled":
				{
					progressItem.lastWeeklyEndlessEnemiesKilled = Convert.ToInt32 (kvp.Value.ToString());
					break;
				}
			case "LastPerksUsed":
				{
					progressItem.lastWeeklyEndlessPerksUsed = Convert.ToInt32 (kvp.Value.ToString());
					break;
				}
			case "LastUpdatedAt":
				{
					progressItem.lastWeeklyEndlessSubmitTimestamp = DateTime.SpecifyKind( Convert.ToDateTime(kvp.Value.ToString(), CultureInfo.InvariantCulture ), DateTimeKind.Utc );
					break;
				}
			}
		}
	}

	/// <summary>
	/// Convert.ToBoolean on a string accepts "true" or "false" in any letter case; "1" or "0"
	/// throws FormatException.
	/// </summary>
	public static void DecodeDailyGifts( FriendProgressItem progressItem, Dictionary<string, object> responseVars )
	{
		foreach (KeyValuePair<string,object> kvp in responseVars)
		{
			switch( kvp.Key )
			{
				case "Gift1Waiting":
				{
					progressItem.gift1Waiting = Convert.ToBoolean(kvp.Value.ToString());
					break;
				}
				case "Gift2Waiting":
				{
					progressItem.gift2Waiting = Convert.ToBoolean(kvp.Value.ToString());
					break;
				}
				case "Gift3Waiting":
				{
					progressItem.gift3Waiting = Convert.ToBoolean(kvp.Value.ToString());
					break;
				}
			}
		}
	}
}
