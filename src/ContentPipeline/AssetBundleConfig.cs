/*
 * Reads and writes the bundle manifest as JSON through LitJson. Save writes a pretty-printed
 * ManifestData to manifest.json.txt inside the target folder under the streaming assets path,
 * replacing any existing file. The two loaders parse that JSON back from a TextAsset or from raw
 * bytes.
 */
using UnityEngine;
using System.IO;
using LitJson;
using Lorrorio.ContentManager;


public static class AssetBundleConfig 
{
    public const string MANIFEST_FILE = "manifest.json.txt";

    public static void Save(ManifestData manifest, string target)
    {
        string path = Path.Combine(Path.Combine(Application.streamingAssetsPath, target), MANIFEST_FILE);
        using (StreamWriter s = new StreamWriter(path))
        {
            JsonWriter w = new JsonWriter(s);
            w.PrettyPrint = true;
            JsonMapper.ToJson(manifest, w);            
        }
    }

    public static ManifestData LoadManifest(TextAsset asset)
    {
        // A null asset returns null instead of being parsed.
        if (null != asset)
        {
            return LoadManifest(asset.bytes);
        }
        return null;
    }

    public static ManifestData LoadManifest(byte[] bytes)
    {
        using (StreamReader reader = new StreamReader(new MemoryStream(bytes)))
        {
            ManifestData data = JsonMapper.ToObject <ManifestData>(reader);
            return data;
        }   
    }
}
