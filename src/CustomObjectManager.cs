/*
 * Generic manager for objects assembled from per-category elements loaded from asset bundles.
 * Start downloads a database bundle, and Setup has the subclass's GetElements fill allElements.
 * Setup then groups them by object and category names parsed from each shared bundle name, marks
 * the manager ready and calls the registered delegates. Callers then pick one element per category
 * with ConfigureElementFor, request bundles with LoadObject and LoadElementFor, and call
 * ApplyChangesTo, which runs the subclass's GenerateObjectInternal. sortedElements holds every
 * candidate and currentObjectConfig holds the chosen ones, both keyed by object name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

public class CustomObjectManager<T> : MonoBehaviour where T : Component
{
	public delegate void CharacterCreatedDelegate(GameObject newCharacter);

	public delegate void ReadyDelegate();

	public bool drawDebugInfo;

	/// <summary>
	/// Passed with every bundle download and unload request made here.
	/// </summary>
	protected int bundleVersion = 2;

	/// <summary>
	/// Maps object name to category to candidate elements. It stays null until Setup begins, and
	/// being set is what lets Setup sort only once.
	/// </summary>
	protected Dictionary<string, Dictionary<string, List<ObjectElementBundleData<T>>>> sortedElements;

	/// <summary>
	/// Maps object name to category to the single chosen element; ConfigureElementFor assigns by
	/// category key, so a new choice replaces the old one.
	/// </summary>
	protected Dictionary<string, Dictionary<string, ObjectElementBundleData<T>>> currentObjectConfig = new Dictionary<string, Dictionary<string, ObjectElementBundleData<T>>>();

	/// <summary>
	/// Created by the first LoadObjectBase call. GenerateObjectBase and ObjectBaseLoaded index it
	/// directly, so LoadObject must have run for an object first.
	/// </summary>
	protected Dictionary<string, ObjectBaseBundleData> objectBases;

	protected List<ObjectElementBundleData<T>> allElements;

	protected CharacterCreatedDelegate characterCreatedDelegate;

	/// <summary>
	/// Set on quit so that generation loops stop between elements.
	/// </summary>
	protected bool shuttingDown;

	protected List<ReadyDelegate> managerReadyDelegates = new List<ReadyDelegate>();

	private bool elementsSorted;

	public virtual string AssetBundleFolder => "SHOULD_BE_OVERRIDEN";

	/// <summary>
	/// Duplicate delegates are ignored. Delegates registered after Setup has finished are never
	/// called.
	/// </summary>
	public void RegisterReadyDelegate(ReadyDelegate readyDel)
	{
		if (!managerReadyDelegates.Contains(readyDel))
		{
			managerReadyDelegates.Add(readyDel);
		}
	}

	public string AssetBundleDirectory
	{
		get
		{
			string path = "AssetBundles" + Path.DirectorySeparatorChar + AssetBundleFolder + Path.DirectorySeparatorChar;
			switch (Application.platform)
			{
			case RuntimePlatform.Android:
				path = "jar:file://" + Application.dataPath + "!/assets/" + path;
				break;
			case RuntimePlatform.IPhonePlayer:
				path = "file://" + Application.dataPath + "/Raw/" + path;
				break;
			default:
				path = "file://" + Application.dataPath + "/StreamingAssets/" + path;
				break;
			}
			return path;
		}
	}

	protected virtual string DatabasePath
	{
		get
		{
			return AssetBundleDirectory + ObjectElementBundleData<T>.OE_DATABASE_NAME + ".assetbundle";
		}
	}

	protected void OnApplicationQuit()
	{
		shuttingDown = true;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	protected void Start()
	{
		DownloadObjectElementDatabase();
	}

	public bool IsReady()
	{
		// Becomes true only once Setup has fetched and sorted all elements.
		if (sortedElements == null || !elementsSorted)
		{
			return false;
		}
		return true;
	}

	protected void DownloadObjectElementDatabase()
	{
		// Empties Unity's asset bundle cache before the request.
		Caching.CleanCache();
		SingletonBehaviour<AssetBundleManager>.Instance.DownloadBundle(DatabasePath, bundleVersion, ObjectElementDatabaseDownloaded);
	}

	protected virtual IEnumerator GetElements(AssetBundle databaseBundle)
	{
		NTExtensions.LogWarningTime("CustomObjectManager::GetElements() should be overriden");
		yield break;
	}

	protected void ObjectElementDatabaseDownloaded(AssetBundle databaseBundle)
	{
		StartCoroutine(Setup(databaseBundle));
	}

	protected IEnumerator Setup(AssetBundle databaseBundle)
	{
		// Without a bundle, the manager logs and never becomes ready.
		if (databaseBundle == null)
		{
			NTExtensions.LogErrorTime("Failed to load in custom obj database.");
			yield break;
		}
		if (sortedElements != null)
		{
			yield break;
		}
		// Assigned before yielding, so a second Setup started while this one waits returns at the
		// check above.
		sortedElements = new Dictionary<string, Dictionary<string, List<ObjectElementBundleData<T>>>>();
		yield return StartCoroutine(GetElements(databaseBundle));
		// If GetElements produced no list, elementsSorted stays false, IsReady keeps returning
		// false and no ready delegate runs.
		if (allElements == null)
		{
			yield break;
		}
		foreach (ObjectElementBundleData<T> element in allElements)
		{
			// Elements whose names cannot be parsed, or that give an empty object or category, are
			// logged and left out of sortedElements.
			if (!GetCharacterAndCategoryName(element, out var obj, out var category))
			{
				NTExtensions.LogWarningTime("Failed to extract obj and category from " + element.materialBundleName);
			}
			else if (string.IsNullOrEmpty(obj))
			{
				NTExtensions.LogWarningTime("Invalid obj name when extracting obj element.");
			}
			else if (string.IsNullOrEmpty(category))
			{
				NTExtensions.LogWarningTime("Invalid category name when extracting obj element.");
			}
			else
			{
				// Example: two elements parsed as (A, c1) and one parsed as (A, c2) give
				// sortedElements["A"] with a two-item c1 list and a one-item c2 list.
				if (!sortedElements.ContainsKey(obj))
				{
					sortedElements.Add(obj, new Dictionary<string, List<ObjectElementBundleData<T>>>());
				}
				if (!sortedElements[obj].ContainsKey(category))
				{
					sortedElements[obj].Add(category, new List<ObjectElementBundleData<T>>());
				}
				sortedElements[obj][category].Add(element);
			}
		}
		// Readiness is set before the delegates run, so they can already call IsReady and
		// ConfigureElementFor.
		elementsSorted = true;
		if (managerReadyDelegates != null)
		{
			managerReadyDelegates.ForEach(delegate(ReadyDelegate readyDel)
			{
				readyDel();
			});
		}
	}

	public GameObject GenerateObjectBase(string obj)
	{
		// Throws if LoadObject was never called for obj, and returns null while the base bundle is
		// still downloading.
		if (!objectBases[obj].IsLoaded())
		{
			NTExtensions.LogWarningTime(obj + " is not ready yet");
			return null;
		}
		return objectBases[obj].GetObjectBase();
	}

	public void ApplyChangesTo(GameObject parentGO, string obj)
	{
		// Position and rotation are captured now, before the coroutine starts waiting.
		StartCoroutine(GenerateObjectInternal(parentGO, obj, parentGO.transform.position, parentGO.transform.rotation));
	}

	protected virtual IEnumerator GenerateObjectInternal(GameObject parentGO, string obj, Vector3 location, Quaternion rotation)
	{
		NTExtensions.LogWarningTime("CustomObjectManager::GenerateObjectInternal() should be overriden");
		yield break;
	}

	/// <summary>
	/// Ensures a config entry exists and starts the base bundle download. The optional callback is
	/// polled each frame and only ever receives true.
	/// </summary>
	public void LoadObject(string obj, Action<bool> objectBaseLoaded = null)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			currentObjectConfig.Add(obj, new Dictionary<string, ObjectElementBundleData<T>>());
		}
		LoadObjectBase(obj);
		if (objectBaseLoaded != null)
		{
			StartCoroutine(ObjectBaseLoaded(obj, objectBaseLoaded));
		}
	}

	protected void LoadObjectBase(string obj)
	{
		if (objectBases == null)
		{
			objectBases = new Dictionary<string, ObjectBaseBundleData>();
		}
		if (!objectBases.ContainsKey(obj))
		{
			// The entry is added before the download starts, so repeated calls for the same object
			// request the bundle only once.
			string bundleName = obj + ObjectElementBundleData<T>.OE_SPLIT_CAHR + ObjectBaseBundleData.OB_OBJECT_NAME + ".assetbundle";
			ObjectBaseBundleData value = new ObjectBaseBundleData(bundleName);
			objectBases.Add(obj, value);
			SingletonBehaviour<AssetBundleManager>.Instance.DownloadBundle(AssetBundleDirectory + bundleName, bundleVersion, value.AssetBundleDownloaded);
		}
	}

	protected IEnumerator ObjectBaseLoaded(string obj, Action<bool> objectBaseLoaded)
	{
		// There is no timeout: if the base never loads, the callback never runs.
		while (!objectBases[obj].IsLoaded())
		{
			yield return null;
		}
		if (objectBaseLoaded != null)
		{
			objectBaseLoaded(obj: true);
		}
	}

	/// <summary>
	/// Empties the chosen elements for obj but keeps its entry, and does nothing until
	/// sortedElements exists.
	/// </summary>
	public void ClearAllConfigFor(string obj)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			return;
		}
		Dictionary<string, ObjectElementBundleData<T>> dictionary = currentObjectConfig[obj];
		if (dictionary == null)
		{
			NTExtensions.LogErrorTime("Failed to find obj config for " + obj);
		}
		else if (sortedElements == null)
		{
			NTExtensions.LogWarningTime("Sorted elements is not ready yet.");
		}
		else
		{
			dictionary.Clear();
		}
	}

	/// <summary>
	/// Picks the element of category whose materialName equals elementMaterialName, replacing the
	/// current choice. The config entry is created even while sortedElements is null, in which case
	/// nothing is chosen. If no element matches, the previous choice for that category stays.
	/// </summary>
	public void ConfigureElementFor(string obj, string category, string elementMaterialName)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			currentObjectConfig.Add(obj, new Dictionary<string, ObjectElementBundleData<T>>());
		}
		Dictionary<string, ObjectElementBundleData<T>> dictionary = currentObjectConfig[obj];
		if (dictionary == null)
		{
			NTExtensions.LogErrorTime("Failed to find obj config for " + obj);
		}
		else
		{
			if (sortedElements == null)
			{
				return;
			}
			if (!sortedElements.ContainsKey(obj))
			{
				NTExtensions.LogWarningTime("Sorted elements is does not contains " + obj);
				return;
			}
			foreach (KeyValuePair<string, List<ObjectElementBundleData<T>>> item in sortedElements[obj])
			{
				if (item.Key != category)
				{
					continue;
				}
				List<ObjectElementBundleData<T>> value = item.Value;
				ObjectElementBundleData<T> objectElementBundleData = value.Find((ObjectElementBundleData<T> elementData) => elementData.materialName == elementMaterialName);
				if (objectElementBundleData != null)
				{
					dictionary[category] = objectElementBundleData;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Unloads the material and shared bundles of every candidate element of obj, configured or
	/// not, and clears each element's data. currentObjectConfig is left unchanged.
	/// </summary>
	public void UnloadAllElementFor(string obj)
	{
		if (sortedElements == null || !sortedElements.ContainsKey(obj))
		{
			return;
		}
		foreach (KeyValuePair<string, List<ObjectElementBundleData<T>>> item in sortedElements[obj])
		{
			List<ObjectElementBundleData<T>> value = item.Value;
			foreach (ObjectElementBundleData<T> element in value)
			{
				SingletonBehaviour<AssetBundleManager>.Instance.UnloadBundle(AssetBundleDirectory + element.materialBundleName, bundleVersion, unloadAllLoadedObjects: true);
				SingletonBehaviour<AssetBundleManager>.Instance.UnloadBundle(AssetBundleDirectory + element.sharedBundleName, bundleVersion, unloadAllLoadedObjects: true);
				element.ClearData();
			}
		}
	}

	/// <summary>
	/// Works like UnloadAllElementFor but for one category only, and logs each category key it
	/// visits.
	/// </summary>
	public void UnloadAllElementForCategory(string obj, string category)
	{
		if (sortedElements == null || !sortedElements.ContainsKey(obj))
		{
			return;
		}
		foreach (KeyValuePair<string, List<ObjectElementBundleData<T>>> item in sortedElements[obj])
		{
			UnityEngine.Debug.Log("Element list category: " + item.Key);
			if (item.Key != category)
			{
				continue;
			}
			List<ObjectElementBundleData<T>> value = item.Value;
			foreach (ObjectElementBundleData<T> element in value)
			{
				SingletonBehaviour<AssetBundleManager>.Instance.UnloadBundle(AssetBundleDirectory + element.materialBundleName, bundleVersion, unloadAllLoadedObjects: true);
				SingletonBehaviour<AssetBundleManager>.Instance.UnloadBundle(AssetBundleDirectory + element.sharedBundleName, bundleVersion, unloadAllLoadedObjects: true);
				element.ClearData();
			}
		}
	}

	/// <summary>
	/// Reports false at once when obj has no config. Otherwise it requests each chosen element's
	/// material and shared bundles, skipping empty names, and reports true once all chosen elements
	/// are loaded.
	/// </summary>
	public void LoadElementFor(string obj, Action<string, bool> elementLoaded = null)
	{
		if (!currentObjectConfig.ContainsKey(obj))
		{
			NTExtensions.LogWarningTime("Failed to find " + obj + " when attempt to load in element.");
			if (elementLoaded != null)
			{
				elementLoaded(obj, arg2: false);
			}
			return;
		}
		foreach (ObjectElementBundleData<T> value in currentObjectConfig[obj].Values)
		{
			if (!string.IsNullOrEmpty(value.materialBundleName))
			{
				SingletonBehaviour<AssetBundleManager>.Instance.DownloadBundle(AssetBundleDirectory + value.materialBundleName, bundleVersion, value.MaterialBundleDownloaded);
			}
			if (!string.IsNullOrEmpty(value.sharedBundleName))
			{
				SingletonBehaviour<AssetBundleManager>.Instance.DownloadBundle(AssetBundleDirectory + value.sharedBundleName, bundleVersion, value.SharedBundleDownloaded);
			}
		}
		if (elementLoaded != null)
		{
			StartCoroutine(AllElementLoaded(obj, elementLoaded));
		}
	}

	protected IEnumerator AllElementLoaded(string obj, Action<string, bool> elementLoaded)
	{
		// With an empty configuration the check passes at once, so the callback runs inside the
		// StartCoroutine call.
		while (!ObjectElementsLoaded(obj))
		{
			yield return null;
		}
		if (elementLoaded != null)
		{
			elementLoaded(obj, arg2: true);
		}
	}

	/// <summary>
	/// True when every chosen element for obj is loaded, including when none is chosen; obj must
	/// already have a config entry.
	/// </summary>
	protected bool ObjectElementsLoaded(string obj)
	{
		foreach (ObjectElementBundleData<T> value in currentObjectConfig[obj].Values)
		{
			if (!value.IsLoaded())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Parses the shared bundle name: the text before the first separator is the object, and the
	/// category is the text before the first underscore of the next part. That part must contain an
	/// underscore, so obj&lt;sep&gt;arm_01 yields (obj, arm) while obj&lt;sep&gt;arm fails. On
	/// failure, both outputs are empty.
	/// </summary>
	public static bool GetCharacterAndCategoryName(ObjectElementBundleData<T> element, out string obj, out string category)
	{
		obj = string.Empty;
		category = string.Empty;
		string[] parts = element.sharedBundleName.Split(ObjectElementBundleData<T>.OE_SPLIT_CAHR);
		if (parts.Length < 2)
		{
			NTExtensions.LogWarningTime("Failed to find obj element obj name.");
			return false;
		}
		obj = parts[0];
		category = parts[1];
		parts = category.Split('_');
		if (parts.Length < 2)
		{
			NTExtensions.LogWarningTime("Failed to find obj element category name.");
			return false;
		}
		category = parts[0];
		return true;
	}

	/// <summary>
	/// Returns the prefix before the first underscore, or empty if there is none: arm_left gives
	/// arm and body gives empty.
	/// </summary>
	protected string GetCategory(string name)
	{
		string[] parts = name.Split('_');
		if (parts.Length < 2)
		{
			return string.Empty;
		}
		return parts[0];
	}

	/// <summary>
	/// Appends descendants depth-first, each one before its own children, and leaves out parent
	/// itself; callers that take the first match rely on this order.
	/// </summary>
	protected void GetAllTransformInChildren(Transform parent, ref List<Transform> allTransforms)
	{
		for (int i = 0; i < parent.GetChildCount(); i++)
		{
			Transform child = parent.GetChild(i);
			allTransforms.Add(child);
			GetAllTransformInChildren(child, ref allTransforms);
		}
	}

	/// <summary>
	/// Debug overlay in two columns. The column at x 20 lists object, category and material names
	/// from sortedElements. The column at x 200 restarts at the top line and lists each chosen
	/// element with its loaded flag.
	/// </summary>
	private void OnGUI()
	{
		if (!drawDebugInfo)
		{
			return;
		}
		int line = 1;
		float lineHeight = 15f;
		float left = 20f;
		float indentWidth = 20f;
		int indent = 0;
		GUI.Label(new Rect(0f, lineHeight * (float)(line++), 1000f, 30f), "Character Manager " + (IsReady() ? "ready" : "not ready"));
		if (sortedElements != null)
		{
			foreach (string key in sortedElements.Keys)
			{
				GUI.Label(new Rect(left + indentWidth * (float)indent, lineHeight * (float)(line++), 1000f, 30f), key);
				foreach (string key2 in sortedElements[key].Keys)
				{
					indent++;
					GUI.Label(new Rect(left + indentWidth * (float)indent, lineHeight * (float)(line++), 1000f, 30f), key2);
					foreach (ObjectElementBundleData<T> item in sortedElements[key][key2])
					{
						indent++;
						GUI.Label(new Rect(left + indentWidth * (float)indent, lineHeight * (float)(line++), 1000f, 30f), item.materialName);
						indent--;
					}
					indent--;
				}
			}
		}
		left = 200f;
		line = 1;
		indent = 0;
		if (currentObjectConfig == null)
		{
			return;
		}
		foreach (string key3 in currentObjectConfig.Keys)
		{
			indent++;
			GUI.Label(new Rect(left + indentWidth * (float)indent, lineHeight * (float)(line++), 1000f, 30f), key3);
			foreach (string key4 in currentObjectConfig[key3].Keys)
			{
				indent++;
				GUI.Label(new Rect(left + indentWidth * (float)indent, lineHeight * (float)(line++), 1000f, 30f), key4 + " - " + currentObjectConfig[key3][key4].materialName + " - " + currentObjectConfig[key3][key4].IsLoaded());
				indent--;
			}
			indent--;
		}
	}

	/// <summary>
	/// Calls are compiled away unless SHOW_LOG is defined.
	/// </summary>
	[Conditional("SHOW_LOG")]
	private void Log(string message)
	{
		NTExtensions.LogTime(message);
	}
}
