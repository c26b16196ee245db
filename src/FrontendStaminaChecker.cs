/*
 * Downloads and checks the asset bundles for a chosen tower, and answers stamina questions for the
 * front end. The tower number comes from a single digit in WillLoadscenes.TowerName. Towers 5 and
 * below never need downloads. Towers 6, 7 and 8 each map to a fixed list of bundle names.
 * startDownLoadAssetbundle runs the waitDownLoad coroutine, which fetches a tower's bundles in
 * four parts, one after another. While it runs, precentNumber shows the overall percentage, and
 * IFfinish reports true once every part has arrived. The stamina properties combine the player's
 * infinite-stamina flag, StaminaBridge and the first-twenty-minutes rule.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrontendStaminaChecker : MonoBehaviour
{
	/// <summary>
	/// Only its TowerName is read: the character at index 5 is parsed as the tower number, so that
	/// position must hold a digit, and only one digit is ever read.
	/// </summary>
	public FrontendLoadLevel WillLoadscenes;
	/// <summary>
	/// Rewritten every frame during a download with whole-percent text such as "37%".
	/// </summary>
	public UILabel precentNumber;
	
	public GameObject hide_downPage; 
	
	/// <summary>
	/// Cleared when waitDownLoad starts and set only after all four parts are done; exposed through
	/// IFfinish.
	/// </summary>
	private bool iffinish = false;
	public   bool ifhaserror = false;
	/// <summary>
	/// Bundle base names for tower 6; ".assetBundle" is appended wherever they are used.
	/// waitDownLoad splits this list by fixed index into parts of 8, 7, 7 and 4, so it must keep
	/// exactly 26 entries.
	/// </summary>
	private string[] characters1 = new string[26]{"6_1",
		"6_2" ,
		"6_3" ,
		"6_4" ,
		"6_5" ,
		"6_6" ,
		"6_7" ,
	    "6_8" ,
		"6_9" ,
		"6_10" ,
	"6_11" ,
	    "6_12" ,
		"6_13",
		"6_14",
		"6_15" ,
		"6_16"  ,"6_17", "6_18" , "6_19", "6_20",
		"6_21", "6_22", "6_23", "6_24","6_25","6_26"};
	
	
	
	/// <summary>
	/// Bundle names for tower 7, split by waitDownLoad into parts of 7, 7, 4 and 3; the 21 entries
	/// must stay in step with those indexes.
	/// </summary>
	private string[] characters2 = new string[21]{"7_1",
		"7_2" ,
		"7_3" ,
		"7_4" ,
		"7_5" ,
		"7_6" ,
		"7_7" ,
	    "7_8" ,
		"7_9" ,
		"7_10" ,
	    "7_11","7_12" , "7_13", "7_14", "7_15", "7_16", "7_17", "7_18", "7_19", "7_20", "7_21"};

	

	/// <summary>
	/// Bundle names for tower 8 and for any other number above 7, split into parts of 7, 6, 6 and
	/// 6; the indexes used assume these 25 entries.
	/// </summary>
	private string[] characters3 = new string[25]{"8_1",
		"8_2" ,
		"8_3" ,
		"8_4" ,
		"8_5" ,
		"8_6" ,
		"8_7" ,
	    "8_8" ,
		"8_9" ,
		"8_10" ,
	    "8_11","8_12" , "8_13", "8_14", "8_15", "8_16", "8_17", "8_18", "8_19", "8_20", "8_21","8_22", "8_23", "8_24", "8_25"};


	
	
	/// <summary>
	/// True when the player has infinite stamina, when there is no StaminaBridge, or when the
	/// bridge reports enough stamina. It is also true if the player is still in the first twenty
	/// minutes and the mode isn't Arcade. The bridge is asked with false, where
	/// FrontendStaminaConditionAction passes the last tower's IsEndless flag instead.
	/// </summary>
	public bool HasEnoughStamina
	{
		get
		{

			CustomisationPlayer myPlayer=CustomisationPlayer.GetPersistentInstance();
			if(myPlayer.GetStaminInfinity())
			{
				return true;
			}
			// In the first 20 mintes, always say yes
			return StaminaBridge.Instance == null || StaminaBridge.Instance.HasEnoughStamina(false) || (!myPlayer.HasCompletedFirstTwentyMinutes && LevelManager.Instance.CurrentGameMode != Mode.Arcade);
		}
	}
	
	/// <summary>
	/// Infinite stamina counts as having finished the first twenty minutes.
	/// </summary>
	public bool hasCompleteTutorialTwentyMinutes
	{
		get
		{
			
			CustomisationPlayer myPlayer=CustomisationPlayer.GetPersistentInstance();
			if(myPlayer.GetStaminInfinity())
			{
				return true;
			}
			return myPlayer.HasCompletedFirstTwentyMinutes;
		}
	}
	
	
	
	/// <summary>
	/// Towers 1 to 5 report true without checking anything. For higher numbers, every bundle of
	/// that tower must already be cached; for example, tower 7 checks all 21 names in characters2.
	/// </summary>
	public bool hasdowload
	{
		
		get
		{
			
			int number=int.Parse(WillLoadscenes.TowerName.Substring(5, 1));
			if(number<=5){
				return true;
			}
			return  judeifDownLoad(number);
		}
	}
	
	
	/// <summary>
	/// Tower 6 uses characters1 and tower 7 uses characters2; every other number reaching here uses
	/// characters3.
	/// </summary>
	bool judeifDownLoad(int towernumber){
		
		if(towernumber==6){
			return istowerhasDown(characters1);
		}else if(towernumber==7){
			return istowerhasDown(characters2);
		}
		else{
			return istowerhasDown(characters3);
		}
	}
	
	
	/// <summary>
	/// Stops at the first name DownloadManager doesn't report as cached. An empty list would give
	/// true.
	/// </summary>
	bool istowerhasDown(string[] characters){
		
		bool ifhasall=true;
		foreach (var element in characters){
			
			if(!DownloadManager.Instance.isversonCatched(element+".assetBundle")){
				ifhasall=false;
				break;
			}
			
		}
		
		return  ifhasall;
		
	}
	
	
	
	public bool download100
	{
		get
		{

			
			return true;
		}

	}
	
	public bool choiceDownorNot{get{return false;}
		set{}}
	
	
	public	bool	IFfinish{get{return iffinish;}}
	public	bool	IFhasError{get{return ifhaserror;}}
	
	
	IEnumerator waitDownLoad (string[] characters,int towernumber )
	{
		
		 
			string[] part1;
			string[] part2 ;
			string[] part3 ;
			string[] part4 ;
			
			// The split is chosen by towernumber, not by the array's length, so the array passed
			// must be the list that matches the number.
			if(towernumber==6){
				
				part1 = new string[]{characters[0],
					characters[1] ,
					characters[2] ,
					characters[3] ,
					characters[4] ,
					characters[5] ,
					characters[6] ,
					characters[7] 
				};
				
				
				part2 = new string[]{  characters[8],
					characters[9],
					characters[10] ,
					characters[11] ,
					characters[12] ,
					characters[13] ,
					characters[14] 
				};
				
				
				part3  = new string[]{   characters[15] ,
					characters[16] ,
					characters[17],
					characters[18] ,
					characters[19],
					characters[20] ,
					characters[21] 
					
				};
				
				part4 = new string[]{ characters[22] ,
					characters[23] ,
					characters[24],
					characters[25] 
				};
				
				
			}else if(towernumber==7




			         ){
				
				part1 = new string[]{characters[0],
					characters[1] ,
					characters[2] ,
					characters[3] ,
					characters[4] ,
					characters[5] ,
					characters[6] 
					
				};
				
				
				part2 = new string[]{  characters[7],
					characters[8],
					characters[9] ,
					characters[10] ,
					characters[11] ,
					characters[12] ,
					characters[13] 
				};
				
				
				part3  = new string[]{   characters[14] ,
					characters[15] ,
					characters[16],
					characters[17]
					
				};
				
				part4 = new string[]{ characters[18] ,
					characters[19] ,
					characters[20]
				};
				
				
			}
			else{
				part1 = new string[]{characters[0],
					characters[1] ,
					characters[2] ,
					characters[3] ,
					characters[4] ,
					characters[5] ,
					characters[6] 
					
				};
				
				
				part2 = new string[]{  characters[7],
					characters[8],
					characters[9] ,
					characters[10] ,
					characters[11] ,
					characters[12] 
				};
				
				
				part3  = new string[]{   characters[13],
					characters[14] ,
					characters[15],
					characters[16],
					characters[17],
					characters[18] 
					
				};
				
				part4 = new string[]{ characters[19],
					characters[20] ,
					characters[21],
					characters[22],
					characters[23],
					characters[24] 
				};
				

			}
			
			// Reset so callers polling IFfinish see the new download as unfinished.
			ifhaserror=false;
			iffinish=false;
			
			foreach (var element in part1) 
			{
				DownloadManager.Instance.StartDownload(element+".assetBundle");
			}
			
			
			var sceneBundleSucceed = false;
			
			// sceneBundleSucceed is re-armed to true each pass and cleared at the first bundle
			// whose WWW is still null. The loop therefore ends only when the whole part is
			// present.
			do 
			{
				
				sceneBundleSucceed = true;
				
				foreach (var element in part1) 
				{
					if (DownloadManager.Instance.GetWWW(element+".assetBundle") == null) 
					{
						sceneBundleSucceed = false;
						break;
					}
					// Each arrived bundle is unloaded right away, with its loaded objects, so
					// memory isn't held while waiting. Any exception from reading or unloading it
					// is swallowed, so polling continues.
					try{
						DownloadManager.Instance.GetWWW(element+".assetBundle").assetBundle.Unload(true);
						System.GC.Collect();
					}catch{}
				}
				
				var sceneBundles = new List<string>();
				
				foreach (var element in part1) 
				{
					sceneBundles.Add(element+".assetBundle");
				}
				
				var progressOfScenes = DownloadManager.Instance.ProgressOfBundles(sceneBundles.ToArray());
				// This part covers 0–25%. If ProgressOfBundles returns 0.5, the label shows
				// (int)(0.5*100/4) = 12, giving "12%". The later parts add 25, 50 and 75.
				precentNumber.text=(int)(progressOfScenes*100/4f)+"%";
				
				yield return null;
				
			}while (!sceneBundleSucceed);
			
			
			
			
			// Waits one more frame before starting the next part.
			yield return null;
			
			
			
			foreach (var element in part2) 
			{
				DownloadManager.Instance.StartDownload(element+".assetBundle");
			}
			
			
			
			
			do 
			{
				
				sceneBundleSucceed = true;
				
				foreach (var element in part2) 
				{
					if (DownloadManager.Instance.GetWWW(element+".assetBundle") == null) 
					{
						sceneBundleSucceed = false;
						break;
					}
					
					try{
						DownloadManager.Instance.GetWWW(element+".assetBundle").assetBundle.Unload(true);
						System.GC.Collect();
					}catch{}
				}
				
				var sceneBundles = new List<string>();
				
				
				foreach (var element in part2) 
				{
					sceneBundles.Add(element+".assetBundle");
				}
				
				var progressOfScenes = DownloadManager.Instance.ProgressOfBundles(sceneBundles.ToArray());
				// Second quarter: a progress of 0.5 gives (int)(25+12.5) = 37, giving "37%".
				precentNumber.text=(int)(25f+progressOfScenes*100/4f)+"%";
				
				
				
				yield return null;
				
			} while (!sceneBundleSucceed);
			
			
			
			yield return null;
			
			
			
			
			
			
			
			
			foreach (var element in part3) {
				DownloadManager.Instance.StartDownload(element+".assetBundle");
			}
			
			
			
			do {
				
				sceneBundleSucceed = true;
				
				foreach (var element in part3) {
					if (DownloadManager.Instance.GetWWW(element+".assetBundle") == null) {
						sceneBundleSucceed = false;
						break;
					}
					
					
					try{
						DownloadManager.Instance.GetWWW(element+".assetBundle").assetBundle.Unload(true);
						System.GC.Collect();
					}catch{}
				}
				
				var sceneBundles = new List<string>();
				
				foreach (var element in part3) {
					sceneBundles.Add(element+".assetBundle");
				}
				
				var progressOfScenes = DownloadManager.Instance.ProgressOfBundles(sceneBundles.ToArray());
				precentNumber.text=(int)(50f+progressOfScenes*100/4f)+"%";
				yield return null;
				
			}while (!sceneBundleSucceed);
			
			
			
			
			yield return null;
			
			
			
			foreach (var element in part4) {
				DownloadManager.Instance.StartDownload(element+".assetBundle");
			}
			
			
			do {
				
				sceneBundleSucceed = true;
				
				foreach (var element in part4) {
					if (DownloadManager.Instance.GetWWW(element+".assetBundle") == null) {
						sceneBundleSucceed = false;
						break;
					}
					
					try{
						DownloadManager.Instance.GetWWW(element+".assetBundle").assetBundle.Unload(true);
						System.GC.Collect();
					}catch{}
				}
				
				var sceneBundles = new List<string>();
				
				foreach (var element in part4) {
					sceneBundles.Add(element+".assetBundle");
				}
				
				var progressOfScenes = DownloadManager.Instance.ProgressOfBundles(sceneBundles.ToArray());
				precentNumber.text=(int)(75f+progressOfScenes*100/4f)+"%";
				
				yield return null;
				
			} while (!sceneBundleSucceed);
			
			
			
			// A final pass over the whole list unloads every bundle that still has a WWW, again
			// ignoring exceptions.
			foreach (var element in characters) 
			{
				try{
					if (DownloadManager.Instance.GetWWW(element+".assetBundle") != null) 
					{
						
						DownloadManager.Instance.GetWWW(element+".assetBundle").assetBundle.Unload(true);
						System.GC.Collect();
					}
				}catch{}
			}
			
			
			
			
			// Set only after the last part's loop exits; there is no other way for it to become
			// true here.
			iffinish=true;
			
			
			
	}
	
	
	
	
	/// <summary>
	/// Parses the same TowerName digit as hasdowload. Towers 6 and 7 get their own lists, and any
	/// other number downloads characters3 as tower 8.
	/// </summary>
	public void startDownLoadAssetbundle(){
		
		
		
		
		int towernumber=int.Parse(WillLoadscenes.TowerName.Substring(5, 1));
		
		Debug.Log(towernumber);
		
		if(towernumber==6){
			StartCoroutine(waitDownLoad (characters1,6));
		}
		else if(towernumber==7){
			StartCoroutine(waitDownLoad (characters2,7));
		}
		else{
			StartCoroutine(waitDownLoad (characters3,8));
		}
		
	}
	
}
