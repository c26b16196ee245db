using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the towers' asset bundles by file name from the packaged AssetBundles folder into the
/// cache, one WWW per bundle, and reports how far a set of them has got.
/// </summary>
public class DownloadManager : SingletonBehaviour<DownloadManager>
{
	public int bundleVersion = 1;
	public string bundleFolder = "Towers";

	Dictionary<string, WWW> downloads = new Dictionary<string, WWW>();

	string Url(string bundleName)
	{
		return "file://" + Application.dataPath + "/StreamingAssets/AssetBundles/" + bundleFolder + "/" + bundleName;
	}

	public bool isversonCatched(string bundleName)
	{
		return Caching.IsVersionCached(Url(bundleName), bundleVersion);
	}

	/// <summary>A bundle already started is not started again.</summary>
	public void StartDownload(string bundleName)
	{
		if (!downloads.ContainsKey(bundleName))
		{
			downloads[bundleName] = WWW.LoadFromCacheOrDownload(Url(bundleName), bundleVersion);
		}
	}

	/// <summary>The finished download (it may carry an error); null while it runs or if never started.</summary>
	public WWW GetWWW(string bundleName)
	{
		WWW www;
		return downloads.TryGetValue(bundleName, out www) && www.isDone ? www : null;
	}

	/// <summary>The mean progress, 0 to 1, of the named bundles; a bundle not started counts as 0.</summary>
	public float ProgressOfBundles(string[] bundleNames)
	{
		if (bundleNames.Length == 0)
		{
			return 1f;
		}
		float sum = 0f;
		foreach (string bundleName in bundleNames)
		{
			WWW www;
			sum += downloads.TryGetValue(bundleName, out www) ? www.progress : 0f;
		}
		return sum / bundleNames.Length;
	}
}
