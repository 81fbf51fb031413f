using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Lorrorio.ContentManager;
using Lorrorio.Unity.BuildTools;

/// <summary>
/// Loads and unloads the game's asset bundles by name ("<name>.unity3d"). A bundle that the manifest gives a url is
/// downloaded from it; one it does not name ships with the application, in its StreamingAssets folder. The bundle server
/// is not part of this project: without one the manifest is empty. When the application needs bundles
/// (BuildInfo.AppNeedsBundles), the manifest is read from the bundle server at manifestUrl; manifest stays null until it
/// has come.
/// </summary>
public class AssetBundleController : IndestructibleSingletonBehaviour<AssetBundleController>
{
    public string manifestUrl = string.Empty;
    public ManifestData manifest;
    public Dictionary<string, AssetBundleRef> bundles = new Dictionary<string, AssetBundleRef>();

    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();
        if (BuildInfo.AppNeedsBundles && !string.IsNullOrEmpty(manifestUrl))
        {
            StartCoroutine(LoadManifest());
        }
        else
        {
            manifest = new ManifestData();
        }
    }

    private IEnumerator LoadManifest()
    {
        using (WWW www = new WWW(manifestUrl))
        {
            while (!www.isDone)
            {
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Manifest " + manifestUrl + " failed to load: " + www.error);
                manifest = new ManifestData();
                yield break;
            }
            manifest = AssetBundleConfig.LoadManifest(www.bytes);
        }
    }

    public static string GetBundleName(string level)
    {
        return level.ToLower() + ".unity3d";
    }

    public static string GetBundleName(JobType type)
    {
        return GetBundleName(type.ToString());
    }

    public IEnumerator LoadBundle(string name, bool required = true)
    {
        AssetBundleRef bundle;
        if (bundles.TryGetValue(name, out bundle) && bundle.state != BundleDownloadState.ERROR)
        {
            while (bundle.state == BundleDownloadState.LOADING)
            {
                yield return null;
            }
            yield break;
        }
        bundle = new AssetBundleRef(name);
        bundle.state = BundleDownloadState.LOADING;
        bundles[name] = bundle;

        while (manifest == null)
        {
            yield return null;
        }
        AssetData data;
        if (manifest.content.TryGetValue(name, out data) && !string.IsNullOrEmpty(data.url))
        {
            using (WWW www = new WWW(data.url))
            {
                while (!www.isDone)
                {
                    bundle.progress = www.progress;
                    yield return null;
                }
                if (!string.IsNullOrEmpty(www.error))
                {
                    bundle.error = www.error;
                    bundle.state = BundleDownloadState.ERROR;
                    if (required)
                    {
                        Debug.LogError("Bundle " + name + " failed to load: " + www.error);
                    }
                    yield break;
                }
                bundle.assetBundle = AssetBundle.CreateFromMemoryImmediate(www.bytes);
            }
        }
        else
        {
            bundle.assetBundle = AssetBundle.CreateFromFile(Path.Combine(Application.streamingAssetsPath, name));
        }
        bundle.progress = 1f;
        bundle.state = BundleDownloadState.LOADED;
    }

    public void UnloadBundle(string name)
    {
        UnloadBundle(name, false);
    }

    public void UnloadBundle(string name, bool unloadAllLoadedObjects)
    {
        AssetBundleRef bundle;
        if (bundles.TryGetValue(name, out bundle))
        {
            if (bundle.assetBundle != null)
            {
                bundle.assetBundle.Unload(unloadAllLoadedObjects);
            }
            bundles.Remove(name);
        }
    }

    public float GetProgressForBundles(string[] names)
    {
        if (names.Length == 0)
        {
            return 1f;
        }
        float progress = 0f;
        foreach (string name in names)
        {
            AssetBundleRef bundle;
            if (bundles.TryGetValue(name, out bundle))
            {
                progress += bundle.state == BundleDownloadState.LOADED ? 1f : bundle.progress;
            }
        }
        return progress / names.Length;
    }
}
