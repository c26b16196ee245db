/*
 * Static helpers for price discounting, for checking whether the next dojo upgrade is affordable,
 * and for a one-time conversion of the old IGM save string into node visits. The conversion reads
 * '~'-separated rows from the "IGM_SaveStr" pref, keeps only rows that fired, and maps each one by
 * condition name, floor id or trigger point onto nodes through IGMSaveData.VisitIGMNode.
 * IGMSaveData calls UpgradeOldSaveData while its upgraded flag is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class IGMUtils
{
	/// <summary>
	/// One row of the old save string; only fields 0, 1, 3, 5, 7, 11 and 13 of each 14-field row
	/// are kept.
	/// </summary>
	private class OldStyleIGMSaveData
	{
		public string conditionName;
		public string actionName;
		public string extraID;
		public string triggerPoint;
		public int frequency;
		public bool firedOnce;
		public int numVisits;
	}

	/// <summary>
	/// A price of -1 or 0 is returned unchanged. Otherwise the discount amount is rounded up and
	/// subtracted, with a floor of 1: price 10 at discount 0.25 gives ceil(2.5) = 3, so 7; at
	/// discount 1.0 it gives 0, raised to 1. A negative discount makes the result larger than the
	/// price.
	/// </summary>
	public static int GetDiscountedPrice(int price, float discount)
	{
		if(price == -1)
		{
			return -1;
		}
		
		if(price == 0)
		{
			return 0;
		}
		
		int discountPrice = Mathf.CeilToInt(price * discount);
		int finalPrice = Mathf.Max(1, price - discountPrice);
		
		if(finalPrice < -1)
		{
			finalPrice = -1;
		}
		
		return finalPrice;
	}
	
	/// <summary>
	/// The first price lookup (flag true) is treated as the coin price and the second (flag false)
	/// as the gold price. The result is true when either currency covers its price: a coin price of
	/// 500 with 400 coins, but a gold price of 5 with 5 gold, gives true.
	/// </summary>
	public static bool CanBuyNextDojoIncrease(CustomisationMgr.DojoSkillData.SkillType skillType)
	{
		FrontendDojoMediator fromCentral = FrontendDojoMediator.GetFromCustomisationCentral();
		
		int coinPrice = fromCentral.GetMoneyPrice(skillType, true);
		int goldPrice = fromCentral.GetMoneyPrice(skillType, false);
		
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance();
		int gold = customisationPlayer.GetCurrentGold();
		int coins = customisationPlayer.GetCurrentCoins();
		
		// A price of 0 or below rules that currency out; an exact balance is enough, because the
		// test is only that the price is not above the balance.
		bool canAffordCoin = (coinPrice > 0) && !(coinPrice > coins);
		bool canAffordGold = (goldPrice > 0) && !(goldPrice > gold);
		
		return (canAffordCoin || canAffordGold);
	}

	private static List<OldStyleIGMSaveData> LoadOldStyleSaveData()
	{
		List<OldStyleIGMSaveData> saveData = new List<OldStyleIGMSaveData>();
		
		// A missing key yields an empty string, which splits into one element, so the length check
		// below fails and an empty list is returned.
		string saveStr = PlayerPrefs.GetString("IGM_SaveStr");
		string[] stateArray = saveStr.Split(new char[]{'~'});
		
		if(stateArray.Length > 1)
		{
			// Element 0 is the version tag; every later element is one row.
			string version = stateArray[0];
			
			// Versions 1 to 3 are dropped with a warning and any tag other than "Version:4" with
			// an error; either way no rows come back and nothing is converted.
			if(version == "Version:1"
			|| version == "Version:2"
			|| version == "Version:3")
			{
				NTExtensions.LogWarningTime("In Game Messaging string save as moved onto a new version. IGM is going to reset, events which have fired before may fire again");
				return saveData;
			}
			else if (version != "Version:4")
			{
				NTExtensions.LogErrorTime("In Game Messaging string save is weird in some way so we're not going to load it.");
				return saveData;
			}
			
			for( int stateIndex = 1; stateIndex < stateArray.Length; ++stateIndex)
			{
				string state = stateArray[stateIndex];
				string[] newStateArray = state.Split(new char[]{'|'});
				
				// Rows without exactly 14 '|'-separated fields are skipped; a row whose number or
				// bool fields fail to parse throws out of this method.
				if(newStateArray.Length != 14)
				{
					continue;
				}
				
				OldStyleIGMSaveData osiSaveData = new OldStyleIGMSaveData();
				osiSaveData.conditionName = newStateArray[0];
				osiSaveData.actionName = newStateArray[1];
				osiSaveData.extraID = newStateArray[3];
				osiSaveData.frequency = System.Int32.Parse(newStateArray[5]);
				osiSaveData.firedOnce = System.Boolean.Parse(newStateArray[7]);
				osiSaveData.numVisits = System.Int32.Parse(newStateArray[11]);
				osiSaveData.triggerPoint = newStateArray[13];
				
				saveData.Add(osiSaveData);
			}
		}
		
		return saveData;
	}

	/// <summary>
	/// Rows are handled one at a time, and each mapped node goes through VisitIGMNode, which saves
	/// on every call. Nodes not seen before start at 1, or at the row's numVisits where it is
	/// passed; nodes already present gain one visit. Condition names other than the four handled
	/// below add nothing.
	/// </summary>
	public static void UpgradeOldSaveData(IGMSaveData saveData)
	{
		List<OldStyleIGMSaveData> osiSaveData = LoadOldStyleSaveData();
		
		foreach( OldStyleIGMSaveData row in osiSaveData )
		{
			if( !row.firedOnce)
				continue;
			
			// The floor checks use Contains and run in order, so an extraID that contains an
			// earlier pattern takes that branch and no later one.
			if(row.conditionName == "IGMFloorComplete")
			{
				if( row.extraID.Contains("D1T1F1") )
				{
					saveData.VisitIGMNode("Story003");
					saveData.VisitIGMNode("Story004");	
				}
				else if( row.extraID.Contains("D1T1F2") )
				{
					saveData.VisitIGMNode("Story005");
					saveData.VisitIGMNode("Story006");
					saveData.VisitIGMNode("Story008");
				}
				else if( row.extraID.Contains("D1T1F3") )
				{
					saveData.VisitIGMNode("Story009");
					saveData.VisitIGMNode("Story010");
				}
				else if( row.extraID.Contains("D1T1F4") )
				{
					saveData.VisitIGMNode("Story011");
					saveData.VisitIGMNode("Story012");
					saveData.VisitIGMNode("Story013");
					saveData.VisitIGMNode("Story014");
				}
				else if( row.extraID.Contains("D1T2F2") )
				{
					saveData.VisitIGMNode("Story016");
				}
				else if( row.extraID.Contains("D1T2F3") )
				{
					saveData.VisitIGMNode("Story017");
				}
				else if( row.extraID.Contains("D1T2F5") )
				{
					saveData.VisitIGMNode("Story018");
					saveData.VisitIGMNode("Story019");
				}
				else if( row.extraID.Contains("D1T2F8") )
				{
					saveData.VisitIGMNode("Story020");
				}
				else if( row.extraID.Contains("D1T2F10") )
				{
					saveData.VisitIGMNode("Story021");
				}
				else if( row.extraID.Contains("D1T2F11") )
				{
					saveData.VisitIGMNode("Story022");
				}
				else if( row.extraID.Contains("D1T3F5") )
				{
					saveData.VisitIGMNode("Story023");
				}
				else if( row.extraID.Contains("D1T3F8") )
				{
					saveData.VisitIGMNode("Story024");
				}
				else if( row.extraID.Contains("D1T3F11") )
				{
					saveData.VisitIGMNode("Story025");
					saveData.VisitIGMNode("Story026");
				}
				else if( row.extraID.Contains("D1T3F15") )
				{
					saveData.VisitIGMNode("Story027");
				}
				else if( row.extraID.Contains("D1T3F19") )
				{
					saveData.VisitIGMNode("Story028");
				}
				else if( row.extraID.Contains("D1T3F20") )
				{
					saveData.VisitIGMNode("Story029");
					saveData.VisitIGMNode("Story030");
				}
				else if( row.extraID.Contains("D2T1F6") )
				{
					saveData.VisitIGMNode("Story031");
				}
				else if( row.extraID.Contains("D2T1F11") )
				{
					saveData.VisitIGMNode("Story032");
				}
				else if( row.extraID.Contains("D2T1F18") )
				{
					saveData.VisitIGMNode("Story033");
				}
				else if( row.extraID.Contains("D2T1F19") )
				{
					saveData.VisitIGMNode("Story034");
					saveData.VisitIGMNode("Story035");
				}
				else if( row.extraID.Contains("D2T2F11") )
				{
					saveData.VisitIGMNode("Story036");
				}
				else if( row.extraID.Contains("D2T2F20") )
				{
					saveData.VisitIGMNode("Story037");
				}
				else if( row.extraID.Contains("D2T2F21") )
				{
					saveData.VisitIGMNode("Story038");
					saveData.VisitIGMNode("Story039");
				}
				else if( row.extraID.Contains("D2T3F12") )
				{
					saveData.VisitIGMNode("Story040");
				}
				else if( row.extraID.Contains("D2T3F25") )
				{
					saveData.VisitIGMNode("Story041");
				}
				else if( row.extraID.Contains("D2T3F26") )
				{
					saveData.VisitIGMNode("Story042");
					saveData.VisitIGMNode("Story043");
				}
				else if( row.extraID.Contains("D2T4F8") )
				{
					saveData.VisitIGMNode("Story044");
				}
				else if( row.extraID.Contains("D2T4F20") )
				{
					saveData.VisitIGMNode("Story045");
				}
				else if( row.extraID.Contains("D2T4F21") )
				{
					saveData.VisitIGMNode("Story046");
					saveData.VisitIGMNode("Story047");
				}
				else if( row.extraID.Contains("D2T5F1") )
				{
					saveData.VisitIGMNode("Story048");
				}
				else if( row.extraID.Contains("D2T5F13") )
				{
					saveData.VisitIGMNode("Story049");
				}
				else if( row.extraID.Contains("D2T5F25") )
				{
					saveData.VisitIGMNode("Story050");
				}
				else if( row.extraID.Contains("D2T5F26") )
				{
					saveData.VisitIGMNode("Story051");
					saveData.VisitIGMNode("Story052");
				}
			}
			else if(row.conditionName == "IGMFailOutOfTime")
			{
				// The old visit count becomes the starting count of TimeFailTrainer if that node
				// is new.
				saveData.VisitIGMNode("TimeFailTrainer", row.numVisits);
			}
			else if(row.conditionName == "IGMFailOutOfHealth")
			{
				// frequency 2 maps to TimeFailMentor and 1 to FloorFail; any other frequency adds
				// nothing.
				if( row.frequency == 2 )
				{
					saveData.VisitIGMNode("TimeFailMentor", row.numVisits);
				}
				else if( row.frequency == 1 )
				{
					saveData.VisitIGMNode("FloorFail", row.numVisits);
				}
			}
			else if(row.conditionName == "IGMAlwaysPass")
			{
				// Only these four trigger points add nodes; MainMenuEntry marks two story nodes at
				// once.
				if (row.triggerPoint == "GearsMenuEntry")
				{
					saveData.VisitIGMNode("GearEntry");
				}
				else if (row.triggerPoint == "SuppliesMenuEntry")
				{
					saveData.VisitIGMNode("SupplyEntry");
				}
				else if (row.triggerPoint == "MainMenuEntry")
				{
					saveData.VisitIGMNode("Story001");
					saveData.VisitIGMNode("Story002");
				}
				else if (row.triggerPoint == "PowerSkillPurchase")
				{
					saveData.VisitIGMNode("Story007");
				}
			}
		}
	}
}
