/*
 * Describes downloadable content. ManifestData maps content names to AssetData entries that carry
 * size, hash, a required flag (true by default), device requirements and URL, together with a
 * version and a build number.
 */
using System.Collections.Generic;

namespace Lorrorio.ContentManager
{
    public class AssetData
    {
        public AssetData()
        {
        }

        /// <summary>
        /// Every field is a string, long or bool, so the copy shares nothing mutable with the
        /// original.
        /// </summary>
        public AssetData Clone()
        {
            return new AssetData()
            {
               name = name,
               size = size,
               hash = hash,
               required = required,
				deviceRequirements = deviceRequirements,
				url = url
            };
        }

        public string name;
        public long size;
        public string hash;
		public bool required = true;
		public string deviceRequirements;
		public string url;
    }

    public class ManifestData
    {
        public ManifestData()
        {
            content = new Dictionary<string, AssetData>();
        }
        public string version = "0.0.0";
        public int buildNumber = 0;
        public Dictionary<string, AssetData> content;
    }
}
