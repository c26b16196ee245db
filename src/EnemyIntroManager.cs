/*
 * Shows an enemy introduction the first time each enemy type comes within intro distance on a
 * level configured for it. Intro definitions are copied once from the customisation manager.
 * SetEnemyIntro filters them by district, tower, floor and endless flag, and RecieveEvent matches
 * incoming enemies against that filtered list. A coroutine loads the portrait and outline textures
 * from an asset bundle and hands them to OnEnemyIntro subscribers. Seen enemies are kept in a set
 * that is written to PlayerPrefs as a pipe-separated string on pause or quit and read back in
 * Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.IO;

public class EnemyIntroManager : SingletonBehaviour<EnemyIntroManager>
{
	public delegate void OnEnemyIntroDel(EnemyParameters whichEnemy, string nameText, string descText, Texture portrait, Texture outline);
	private Texture currentEnemyIntroTexture = null;
	private Texture currentEnemyOutlineTexture = null;
	public OnEnemyIntroDel OnEnemyIntro;
	
	/// <summary>
	/// Holds keys from GetEnemySaveString; a key being present means that intro has already played
	/// and is skipped.
	/// </summary>
	private HashSet<string> seenEnemies = new HashSet<string>();
	private List<CustomisationMgr.EnemyIntroItem> allEnemyIntros = new List<CustomisationMgr.EnemyIntroItem>();
	private List<CustomisationMgr.EnemyIntroItem> currentEnemyIntroItems = new List<CustomisationMgr.EnemyIntroItem>();
	
	protected int bundleVersion = 1;
	
	private string enemyIntroSaveDataKey = "EnemyIntroState";
	
	/// <summary>
	/// Returns a URL rather than a plain path because WWW loads from it; Android reads from inside
	/// the application package with jar:file, and iOS reads from the Raw folder.
	/// </summary>
	public string AssetBundleDirectory {
		get {
			string assetBundlesFolder = "AssetBundles" + Path.DirectorySeparatorChar + "EnemyIntros" + Path.DirectorySeparatorChar;
			switch(Application.platform)
			{
			case RuntimePlatform.Android:
				assetBundlesFolder = "jar:file://" + Application.dataPath + "!/assets/" + assetBundlesFolder;
				break;
			case RuntimePlatform.IPhonePlayer:
				assetBundlesFolder = "file://" + Application.dataPath + "/Raw/" + assetBundlesFolder;
				break;
			default:
				// On other platforms, we store the asset bundles in a subfolder called StreamingAssets
				assetBundlesFolder = "file://" + Application.dataPath + "/StreamingAssets/" + assetBundlesFolder ;
				break;  
			}
			
			return assetBundlesFolder;
		}
	}
	
	void Start()
	{
		EventDistributor.Instance.RegisterDelegate(RecieveEvent);
		
		LevelManager.Instance.WaveCompleted += CleanupTextureReferences;
		LevelManager.Instance.LevelExit += CleanupTextureReferences;
		
		Load();
	}
	
	void Update()
	{
		// Retried every frame until the customisation data is available and supplies at least one
		// item.
		if(allEnemyIntros != null && allEnemyIntros.Count == 0)
		{
			InitEnemyIntros();
		}
	}
	
	private void InitEnemyIntros()
	{
		GameObject customCentral = GameObject.Find("CustomisationCentralStandalone");
		if(customCentral == null)
		{
			return;
		}
		
		CustomisationMgr custMgr = CustomisationMgr.GetFromCustomisationCentral();
		if(custMgr == null)
		{
			return;
		}
		
		if(custMgr.allEnemyIntroItems == null)
		{
			return;
		}
		
		allEnemyIntros.AddRange(custMgr.allEnemyIntroItems);
	}
	
	void RecieveEvent(GameplayEvent cEvent)
	{
		if (cEvent.type == GameplayEvent.Type.EnemyInIntroDistance)
		{
			// Nothing to do unless SetEnemyIntro found intros for the current level.
			if(currentEnemyIntroItems.Count == 0)
			{
				return;
			}
			
			GameObject enemyObj = cEvent.additionalInfo as GameObject;
			EnemyParameters enemyParams = enemyObj.GetComponent<EnemyController>().EnemyParameters;
			
			foreach(CustomisationMgr.EnemyIntroItem currentEnemy in currentEnemyIntroItems)
			{
				if(enemyParams != null)
				{
					// The seen key is added right after the coroutine starts, so an enemy that
					// reaches intro distance again is skipped even before its bundle has finished
					// loading.
					if(seenEnemies.Contains(GetEnemySaveString(currentEnemy, enemyParams)))
					{
						continue;
					}
				}			
				
				// A null or empty enemyParamsToMatch matches any enemy; otherwise it must equal
				// the enemy parameters asset name.
				if(currentEnemy.enemyParamsToMatch != null && currentEnemy.enemyParamsToMatch != string.Empty && 
					currentEnemy.enemyParamsToMatch != enemyParams.name)
				{
					continue;
				}
				
				StartCoroutine(DoEnemyIntro(currentEnemy, enemyParams));
				seenEnemies.Add(GetEnemySaveString(currentEnemy, enemyParams));
			}			
		}
	}
	
	private IEnumerator DoEnemyIntro(CustomisationMgr.EnemyIntroItem intro, EnemyParameters enemyType)
	{
		// The bundle version acts as the cache key, so raising bundleVersion makes the cached copy
		// be replaced by a fresh download.
		WWW enemyIntroBundle = WWW.LoadFromCacheOrDownload(AssetBundleDirectory + intro.portraitPath + ".unity3d", bundleVersion);
		yield return enemyIntroBundle;
		
		if (!string.IsNullOrEmpty(enemyIntroBundle.error))
		{
			NTExtensions.LogWarningTime("Failed to download " + intro.portraitPath + " due to " + enemyIntroBundle.error);
			enemyIntroBundle.Dispose();
			yield break;
		}
		
		AssetBundle bundle = enemyIntroBundle.assetBundle;
		
		// The textures are kept in fields so they stay referenced after the bundle is unloaded
		// below; CleanupTextureReferences drops them when a wave completes or the level exits.
		currentEnemyIntroTexture = bundle.Load(intro.portraitPath) as Texture;
		currentEnemyOutlineTexture = bundle.Load(intro.outlinePath) as Texture;
		
		if(OnEnemyIntro != null)
		{
			OnEnemyIntro(enemyType, intro.nameLocalisationKey, intro.descriptionLocalisationKey, currentEnemyIntroTexture, currentEnemyOutlineTexture);
		}
		
		//Unload in case it is a new bundle version
		//false as we still need the assets!
		bundle.Unload(false);
		enemyIntroBundle.Dispose();		
	}
	
	public string GetEnemySaveString(CustomisationMgr.EnemyIntroItem intro, EnemyParameters enemyType)
	{
		// The enemy string gets an Endless suffix for endless intros, so endless and normal intros
		// of the same enemy are tracked separately.
		return (enemyType.ToString() + (intro.endless ? "Endless" : string.Empty));
	}
	
	public void SetEnemyIntro(int district, int tower, int floor, bool endless)
	{	
		currentEnemyIntroItems.Clear();
		
		foreach(CustomisationMgr.EnemyIntroItem enemyIntro in allEnemyIntros)
		{
			// Callers pass zero-based indices while intro items store one-based ones; for example,
			// district 0 matches items with district 1.
			if(enemyIntro.district == district+1 && enemyIntro.tower == tower+1 && enemyIntro.floor == floor+1 && enemyIntro.endless == endless)
			{
				currentEnemyIntroItems.Add(enemyIntro);
			}
		}		
	}
	
	public bool IsEnemyIntroLevel()
	{
		return !(currentEnemyIntroItems.Count == 0);
	}
	
	public void CleanupTextureReferences()
	{
		currentEnemyIntroTexture = null;
		currentEnemyOutlineTexture = null;
	}
	
	void OnDestroy()
	{
		EventDistributor.Instance.UnregisterDelegate(RecieveEvent);		
		LevelManager.Instance.WaveCompleted -= CleanupTextureReferences;
		LevelManager.Instance.LevelExit -= CleanupTextureReferences;
	}
	
	void OnApplicationPause(bool didPause)
	{
		if(didPause)
		{
			Save();
		}
	}
	
	void OnApplicationQuit()
	{
		Save();
	}
	
	private void Save()
	{
		int currentSaveVersion = 1;
		if(seenEnemies == null)
		{
			return;
		}
		
		// The format is Version|1|Timestamp|time followed by one EnemySeen|key pair per seen
		// enemy, with the timestamp in invariant culture so Load can parse it back.
		string encodedSave = "Version|" + currentSaveVersion +
			"|" + "Timestamp|" + System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
		
		foreach(string seenEnemy in seenEnemies)
		{
			encodedSave += "|" + "EnemySeen|" + seenEnemy;
		}		
		
		PlayerPrefs.SetString(enemyIntroSaveDataKey, encodedSave);
		PlayerPrefs.Save();
	}
	
	private void Load()
	{
		string saveString = PlayerPrefs.GetString(enemyIntroSaveDataKey);
		// PlayerPrefs.GetString returns an empty string for a missing key, so an empty string
		// means no save exists yet.
		if(saveString == string.Empty)
		{
			// We cannot create save file at this stage in start so lets create it now when we need it
			Save();
			return;
		}
		
		int versionNumber = -1;
		DateTime saveTimestamp = DateTime.MinValue;
		
		string[] splitArray = saveString.Split('|');
		int arrayLen = splitArray.Length;
		// Tokens are read as tag/value pairs. Each known tag consumes its value and advances two
		// steps, and any unknown token advances one, so unrecognised fields are stepped over.
		for(int it = 0; it < arrayLen;)
		{
			switch(splitArray[it])
			{
				case ("Version"):
				{
					versionNumber = int.Parse(splitArray[it + 1]);
					// Use this for when we update versions
					if(versionNumber < 1 || versionNumber > 3)
					{
						Debug.LogError("Version number mismatch expected 3 got " + versionNumber);
					}
					it += 2;
					break;
				}
				case ("Timestamp"):
				{
					saveTimestamp = DateTime.Parse(splitArray[it+1], CultureInfo.InvariantCulture);
					it += 2;
					break;
				}
				case ("EnemySeen"):
				{
					string seenEnemy = splitArray[it + 1];
					seenEnemies.Add(seenEnemy);
					it += 2;
					break;
				}
				default:
				{
					it += 1;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Clear resets the set and saves at once; SwitchClear only resets it in memory, so the stored
	/// list remains until the next Save.
	/// </summary>
	public void Clear()
	{
		seenEnemies = new HashSet<string>();
		Save();
	}
	
	public void SwitchClear()
	{
		seenEnemies = new HashSet<string>();
	}
}
