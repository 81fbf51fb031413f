/*
 * Tracks one bundle's load status; the constructor sets only name, and the other fields keep their
 * defaults.
 */
using UnityEngine;
public class AssetBundleRef {
    public string name;
    public AssetBundle assetBundle;
    public BundleDownloadState state;
    public float progress;
    public string error;

    public AssetBundleRef(string name)
    {
        this.name = name;
    }
}
