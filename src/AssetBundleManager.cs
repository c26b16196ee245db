/*
 * Downloads asset bundles one at a time and caches each loaded bundle under its address and
 * version. A request first checks the cache, then joins any pending download of the same key, and
 * otherwise opens a callback list and queues the download. A single coroutine drains the queue,
 * hands the bundle, or null on failure, to every waiting callback, and starts itself again while
 * requests remain. Bundles stay cached until UnloadBundle is called.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Diagnostics;

public class AssetBundleManager : SingletonBehaviour<AssetBundleManager>
{
    /// <summary>
    /// Finished downloads by key; only successful ones are stored.
    /// </summary>
    [NonSerialized]
    private Dictionary<string, AssetBundleData> bundlesData = new Dictionary<string, AssetBundleData>();
    /// <summary>
    /// Callbacks per key for downloads that are queued or in flight; a key present here means a
    /// request is pending.
    /// </summary>
    [NonSerialized]
    private Dictionary<string, List<Action<AssetBundle>>> downloadRequestDelegate = new Dictionary<string, List<Action<AssetBundle>>>();
    [NonSerialized]
    private Queue<AssetBundleData> downloadRequestQueue = new Queue<AssetBundleData>();

    /// <summary>
    /// Non-null while the download coroutine runs, so only one download is active at a time.
    /// </summary>
    private Coroutine downloadCoroutineHandler;

    /// <summary>
    /// For example, "levels" and version 3 give "levels|3"; the same address at another version is
    /// a separate entry.
    /// </summary>
    private string GetKey(string url, int version)
    {
        return url + "|" + version.ToString();
    }

    public void DownloadBundle(string url, int version, Action<AssetBundle> del = null)
    {
        string key = GetKey(url, version);
        // A cached bundle is handed straight to the callback, during this call.
        if (bundlesData.ContainsKey(key))
        {
            if (del != null)
            {
                del.Invoke(bundlesData[key].Bundle);
            }
            return;
        }

        if (downloadRequestDelegate.ContainsKey(key))
        {
            //We are already downloading it so don't send a second request.
            //Instead add the delegate and we will call it when the bundle
            //has been downloaded
            if (del != null)
            {
                downloadRequestDelegate[key].Add(del);
            }
            return;
        }

        // The list is created even when there is no callback, so later requests for this key see
        // it as pending.
        downloadRequestDelegate.Add(key, new List<Action<AssetBundle>>());
        if (del != null)
        {
            downloadRequestDelegate[key].Add(del);
        }

        AssetBundleData data = new AssetBundleData(url, version, null);
        downloadRequestQueue.Enqueue(data);

        //There isn't a download in progress so start this download
        if (downloadCoroutineHandler == null)
        {
            downloadCoroutineHandler = StartCoroutine(ProcessNextDownloadRequest());
        }
    }

    private IEnumerator ProcessNextDownloadRequest()
    {
        // The queue holds one entry per pending key, because repeat requests return before
        // enqueueing.
        AssetBundleData data = downloadRequestQueue.Dequeue();
        WWW www = WWW.LoadFromCacheOrDownload(data.URL, data.Version);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            NTExtensions.LogWarningTime("Failed to download " + data.URL + " due to " + www.error);
            www.Dispose();
            // On failure, waiting callbacks are called with null, and the key can be
            // requested again.
            string failedKey = GetKey(data.URL, data.Version);
            List<Action<AssetBundle>> failedDels = downloadRequestDelegate[failedKey];
            downloadRequestDelegate.Remove(failedKey);
            foreach (Action<AssetBundle> failedDel in failedDels)
            {
                if (failedDel != null)
                {
                    failedDel(null);
                }
            }
            downloadCoroutineHandler = null;
            if (downloadRequestQueue.Count > 0)
            {
                downloadCoroutineHandler = StartCoroutine(ProcessNextDownloadRequest());
            }
            yield break;
        }

        // The bundle is stored before callbacks run, so a callback that requests the same key gets
        // the cached bundle and leaves the list being iterated unchanged.
        data.Bundle = www.assetBundle;
        string key = GetKey(data.URL, data.Version);
        bundlesData.Add(key, data);

        //Send any delegates awaiting this download the bundle
        foreach(Action<AssetBundle> currentDel in downloadRequestDelegate[key])
        {
            if (currentDel != null)
            {
                currentDel(www.assetBundle);
            }
        }

        downloadRequestDelegate.Remove(key);

        // Cleared before restarting, so the chain itself, not DownloadBundle, starts the next
        // queued request.
        downloadCoroutineHandler = null;

        //Check if we have more bundles to download
        if (downloadRequestQueue.Count > 0)
        {
            downloadCoroutineHandler = StartCoroutine(ProcessNextDownloadRequest());
        }
        www.Dispose();
    }

    public AssetBundle GetBundle(string url, int version)
    {
        string key = GetKey(url, version);
        if (bundlesData.ContainsKey(key))
        {
            return bundlesData[key].Bundle;
        }

        return null;
    }

    /// <summary>
    /// Only finished downloads are affected; a pending download of the same key still completes and
    /// caches its bundle.
    /// </summary>
    public void UnloadBundle(string url, int version, bool unloadAllLoadedObjects)
    {
        string key = GetKey(url, version);
        AssetBundleData data;
        if (bundlesData.TryGetValue(key, out data))
        {
            if (data.Bundle != null)
            {
                data.Bundle.Unload(unloadAllLoadedObjects);
            }

            data.ClearData();
            bundlesData.Remove(key);
        }
    }

    /// <summary>
    /// Calls to Log are compiled out unless SHOW_LOG is defined.
    /// </summary>
    [Conditional("SHOW_LOG")]
    private void Log(string message)
    {
        NTExtensions.LogTime(message);
    }
}
