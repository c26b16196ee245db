/*
 * Holds one asset bundle's source address, version and loaded bundle. ClearData resets it to an
 * empty address, version -1 and no bundle once the bundle has been unloaded.
 */
using System;
using UnityEngine;

public class AssetBundleData
{
    private string url = string.Empty;
    private int version = -1;
    private AssetBundle bundle = null;

    public AssetBundleData(string url, int version, AssetBundle bundle)
    {
        this.url = url;
        this.version = version;
        this.bundle = bundle;
    }

    public string URL
    {
        get { return url; }
    }

    public int Version
    {
        get { return version; }
    }

    public AssetBundle Bundle
    {
        get { return bundle; }
        set { bundle = value; }
    }

    public void ClearData()
    {
        url = string.Empty;
        version = -1;
        bundle = null;
    }
}
