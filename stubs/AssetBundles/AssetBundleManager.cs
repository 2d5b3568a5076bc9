// Stand-in for the engine's asset-bundle sample code (AssetBundles): an asset is read from this
// machine as <source url>/<bundle>/<asset>.<ext> (.json/.txt/.bytes as TextAsset, .png/.jpg as
// Texture2D or Sprite); a missing one gives null. No bundles ship, as they are engine content:
// a test may hand the manager objects to serve with Serve.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current
        {
            get { return null; }
        }

        /// <summary>
        /// Keeps a coroutine that yields this waiting until the operation is done.
        /// </summary>
        public bool MoveNext()
        {
            return !IsDone();
        }

        public void Reset()
        {
        }

        public abstract bool IsDone();
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        public override bool IsDone()
        {
            return true;
        }
    }

    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        readonly Object asset;

        internal AssetBundleLoadAssetOperation(Object asset)
        {
            this.asset = asset;
        }

        public override bool IsDone()
        {
            return true;
        }

        public T GetAsset<T>() where T : Object
        {
            return asset as T;
        }
    }

    public static class AssetBundleManager
    {
        static readonly Dictionary<string, Object> served = new Dictionary<string, Object>();
        static readonly Dictionary<string, Dictionary<string, Object>> loadedBundles = new Dictionary<string, Dictionary<string, Object>>();
        static string sourceFolder;

        /// <summary>
        /// A folder of this machine, as a path or a file:// URL.
        /// </summary>
        public static void SetSourceAssetBundleURL(string url)
        {
            sourceFolder = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
        }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            if (sourceFolder == null || !Directory.Exists(sourceFolder))
            {
                Debug.Log("AssetBundleManager: no bundle folder at " + sourceFolder);
            }
            return new AssetBundleLoadManifestOperation();
        }

        /// <summary>
        /// Hands the manager an object to give for that asset of that bundle (for tests, as no
        /// bundle ships).
        /// </summary>
        public static void Serve(string assetBundleName, string assetName, Object asset)
        {
            served[assetBundleName + "/" + assetName] = asset;
        }

        /// <summary>
        /// An object served for the asset comes first; otherwise the file is read once while its
        /// bundle stays loaded.
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            if (served.TryGetValue(assetBundleName + "/" + assetName, out Object asset))
            {
                return new AssetBundleLoadAssetOperation(asset);
            }
            if (!loadedBundles.TryGetValue(assetBundleName, out Dictionary<string, Object> bundle))
            {
                bundle = new Dictionary<string, Object>();
                loadedBundles[assetBundleName] = bundle;
            }
            if (!bundle.TryGetValue(assetName, out asset) && sourceFolder != null)
            {
                asset = Resources.LoadFile(Path.Combine(sourceFolder, assetBundleName, assetName), type);
                bundle[assetName] = asset;
            }
            return new AssetBundleLoadAssetOperation(asset);
        }

        public static void UnloadAssetBundle(string assetBundleName)
        {
            loadedBundles.Remove(assetBundleName);
        }

        public static void ForceUnloadAssetBundle(string assetBundleName)
        {
            UnloadAssetBundle(assetBundleName);
        }
    }
}
