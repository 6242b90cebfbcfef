/*
 * Finds and loads Unity AssetBundles and the version.json file for the current build platform, and
 * writes downloaded bundles and version data back to disk. Every lookup checks the
 * streaming-assets copy first and the persistent-data copy last, so a file saved by the Save
 * methods wins over the shipped one. LoadResource loads the platform manifest once on first use,
 * then loadOneAssetBundle loads the requested bundle's dependencies recursively before the bundle
 * itself. The manifest and the bundle pool are static and shared by every call, and no method in
 * this class unloads a bundle or removes an entry from the pool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;

namespace SFramework
{
    public class SResourceManagerR
    {
        /// <summary>
        /// Stays null until the first LoadResource call. If no manifest file is found it stays
        /// null, and each later LoadResource tries again. loadOneAssetBundle reads it for any
        /// bundle that is not yet cached.
        /// </summary>
        private static AssetBundleManifest mainManifest = null;
        /// <summary>
        /// Keyed by the bundle path relative to the platform folder, for example "ui/mainpanel.s".
        /// The same key form is used for caller paths and for dependency names from the manifest.
        /// An entry is only added after the file has loaded.
        /// </summary>
        private static Dictionary<string, AssetBundle> assetBundlePool = new Dictionary<string, AssetBundle>();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string TestCall(string str)
        {
            // Only logs the argument and returns a fixed string. It touches no state.
            Debug.Log("SFramework.SResourceManager.TestCall -> " + str);
            return "TestCall Return Value.";
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static UnityEngine.Object LoadResource(string path)
        {
            UnityEngine.Object retObj = null;
            // This must stay in step with getLoaderFileName4Path, which strips exactly ".s".Length
            // characters to get the asset name.
            string ext = ".s";
            if (mainManifest == null)
            {
                loadMainAssetBundleManifest();
            }
            // Lowercasing makes "UI/MainPanel" and "ui/mainpanel" share one pool entry. Both
            // become "ui/mainpanel.s", and the asset loaded from it is "mainpanel".
            path = path.ToLower();
            retObj = loadOneAssetBundle(path + ext);
            return retObj;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void loadMainAssetBundleManifest()
        {
            string manifestPath = "";
            string platformName = SPlatformInfoR.GetBuildPlatformName();
            // The manifest bundle is named after the platform folder itself, for example
            // Bundles/Android/Android.
            string persistentManifestPath = Application.persistentDataPath + "/Bundles/" + platformName + "/" + platformName;
            string streamingManifestPath = Application.streamingAssetsPath + "/Bundles/" + platformName + "/" + platformName;
            // On an Android player the shipped files sit inside the APK, so File.Exists cannot
            // confirm them. The in-APK path is therefore picked in advance and is still used if
            // neither check below succeeds.
            if (platformName == "Android" && Application.isEditor == false)
            {
                streamingManifestPath = Application.dataPath + "!assets/Bundles/" + platformName + "/" + platformName;
                manifestPath = streamingManifestPath;
            }
            if (File.Exists(streamingManifestPath))
            {
                manifestPath = streamingManifestPath;
            }
            // This check runs last, so a persistent copy overrides the streaming one.
            if (File.Exists(persistentManifestPath))
            {
                manifestPath = persistentManifestPath;
            }
            // The path is empty only off the Android player, when neither file exists.
            if (string.IsNullOrEmpty(manifestPath))
            {
                Debug.LogError(string.Format("LoadMainAssetBundleManifest Failed ! File:{0} Is Not Existed!", manifestPath));
                return;
            }
            Debug.Log("LoadMainAssetBundleManifest -> mainManifestPath -> " + manifestPath);
            // The manifest bundle is kept loaded but is not put into assetBundlePool.
            AssetBundle tmpAssetBundle = AssetBundle.LoadFromFile(manifestPath);
            // The "as" cast leaves mainManifest null if the asset is missing or is not a manifest.
            mainManifest = tmpAssetBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
            Debug.Log("LoadMainAssetBundleManifest Success!");
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static UnityEngine.Object loadOneAssetBundle(string path)
        {
            UnityEngine.Object retObj = null;
            string assetBundlePath = "";
            string platformName = SPlatformInfoR.GetBuildPlatformName();
            string persistentAssetBundlePath = Application.persistentDataPath + "/Bundles/" + platformName + "/" + path;
            string streamingAssetBundlePath = Application.streamingAssetsPath + "/Bundles/" + platformName + "/" + path;
            // The asset name is worked out before the cache check because both branches load by
            // it.
            string loaderFileName = getLoaderFileName4Path(path);
            // On a cache hit, LoadAsset is still called. When this call comes from the dependency
            // loop below, that asset is loaded and its result is discarded.
            if (assetBundlePool.ContainsKey(path))
            {
                AssetBundle cachedAssetBundle = assetBundlePool[path];
                retObj = cachedAssetBundle.LoadAsset(loaderFileName);
                Debug.Log(string.Format("LoadOneAssetBundle -> Load By Cache AsetName:{0} From:{1}", loaderFileName, path));
                return retObj;
            }
            // This is the same Android in-APK rule as for the manifest: the path is preset because
            // File.Exists cannot see inside the APK.
            if (platformName == "Android" && Application.isEditor == false)
            {
                streamingAssetBundlePath = Application.dataPath + "!assets/Bundles/" + platformName + "/" + path;
                assetBundlePath = streamingAssetBundlePath;
            }
            if (File.Exists(streamingAssetBundlePath))
            {
                assetBundlePath = streamingAssetBundlePath;
            }
            if (File.Exists(persistentAssetBundlePath))
            {
                assetBundlePath = persistentAssetBundlePath;
            }
            // The method returns before touching mainManifest or the pool, so a missing bundle
            // leaves no cache entry.
            if (string.IsNullOrEmpty(assetBundlePath))
            {
                Debug.LogError(string.Format("LoadOneAssetBundle Failed ! File:{0} Is Not Existed!", path));
                return null;
            }
            // GetAllDependencies gives direct and indirect dependencies. Each one goes through
            // this same method, so ones already in the pool are not read from disk again.
            string[] dependencies = mainManifest.GetAllDependencies(path);
            int iLen = dependencies.Length;
            for (int i = 0; i < iLen; i++)
            {
                loadOneAssetBundle(dependencies[i]);
            }
            // Dependencies are loaded before this call, so their bundles are already in memory
            // when assets from this bundle are loaded.
            AssetBundle tmpAssetBundle = AssetBundle.LoadFromFile(assetBundlePath);
            // A scene bundle holds scenes rather than assets that LoadAsset can return, so null is
            // returned. The bundle is still pooled so that its scenes stay available.
            if (tmpAssetBundle.isStreamedSceneAssetBundle == true)
            {
                retObj = null;
            }
            else
            {
                retObj = tmpAssetBundle.LoadAsset(loaderFileName);
            }
            // The bundle is added only after its dependency loop has finished. A bundle requested
            // twice in sequence therefore takes the cache branch the second time instead of
            // hitting a duplicate-key Add.
            assetBundlePool.Add(path, tmpAssetBundle);
            Debug.Log(string.Format("LoadOneAssetBundle -> Load By File AssetName:{0} From:{1}", loaderFileName, path));
            return retObj;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string getLoaderFileName4Path(string path)
        {
            // For example, "ui/mainpanel.s" splits into "ui" and "mainpanel.s", and the name
            // returned is "mainpanel". The last two characters are removed whatever they are, so a
            // final segment shorter than two characters makes Substring throw.
            string[] tmpStrs = path.Split('/');
            string realResName = tmpStrs[tmpStrs.Length - 1];
            int extLength = ".s".Length;
            string loaderFileName = realResName.Substring(0, realResName.Length - extLength);
            return loaderFileName;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string getFileName4Path(string path)
        {
            // For example, "ui/mainpanel.s" gives "mainpanel.s", and a path without '/' comes back
            // unchanged.
            string[] tmpStrs = path.Split('/');
            string tmpStr = tmpStrs[tmpStrs.Length - 1];
            return tmpStr;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetLocalVersionJson() {
            // version.json sits in the same platform folder as the bundles.
            string _buildPlatform = SPlatformInfoR.GetBuildPlatformName();
            string _localFilePath = Application.persistentDataPath + "/Bundles/" + _buildPlatform + "/version.json";
            string _streamingFilePath = Application.streamingAssetsPath + "/Bundles/" + _buildPlatform + "/version.json";

            string _fileLoackPath = "";
            bool _isLocalFileLoader = false;

            //安卓必须特殊处理，这个判断要在读文本之前
            if (_buildPlatform == "Android" && Application.isEditor == false)
            {
                _streamingFilePath = "jar:file://" + Application.dataPath + "!assets/Bundles/" + _buildPlatform + "/version.json";
                _fileLoackPath = _streamingFilePath;
                _isLocalFileLoader = false;
            }
            // Off the Android player, a shipped copy is read directly from disk.
            if (File.Exists(_streamingFilePath))
            {
                _fileLoackPath = _streamingFilePath;
                _isLocalFileLoader = true;
            }
            Debug.Log("persistentPath -> " + _localFilePath);
            if (File.Exists(_localFilePath))
            {
                _fileLoackPath = _localFilePath;
                _isLocalFileLoader = true;
            }

            // This is reached only off the Android player, when neither copy exists.
            if (string.IsNullOrEmpty(_fileLoackPath))
            {
                Debug.LogError(string.Format("GetLocalVersionInfo Failed ! File:{0} Is Not Existed!", _fileLoackPath));
                return null;
            }

            Debug.Log("GetLocalVersionInfo -> File Path -> " + _fileLoackPath);
            string _jsonStr = "";
            if (_isLocalFileLoader)
            {
                _jsonStr = File.ReadAllText(_fileLoackPath);
            }
            else
            {
                UnityWebRequest _versionFileLoader = UnityWebRequest.Get(_fileLoackPath);
                // The timeout is in seconds, so the request is abandoned after 3 seconds.
                _versionFileLoader.timeout = 3;
                _versionFileLoader.SendWebRequest();

                // The loop spins until the request finishes, which makes the read synchronous and
                // blocks the calling thread for up to the timeout.
                while (!_versionFileLoader.isDone)
                {
                }

                // A non-null error covers both timeouts and missing in-APK files. Null is
                // returned, as it is when no path is found.
                if (_versionFileLoader.error != null)
                {
                    Debug.LogError("GetLocalVersionInfo -> versionFileLoader error ->" + _versionFileLoader.error);
                    return null;
                }
                _jsonStr = _versionFileLoader.downloadHandler.text;
            }

            return _jsonStr;
        }

        /// <summary>
        /// 读取本地配置文件
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SVersionInfoR GetLocalVersionInfo()
        {
            // Path choice and reading match GetLocalVersionJson step for step. Only the return
            // differs: the text is mapped to SVersionInfoR instead of being returned raw.
            string _buildPlatform = SPlatformInfoR.GetBuildPlatformName();
            string _localFilePath = Application.persistentDataPath + "/Bundles/" + _buildPlatform + "/version.json";
            string _streamingFilePath = Application.streamingAssetsPath + "/Bundles/" + _buildPlatform + "/version.json";

            string _fileLoackPath = "";
            bool _isLocalFileLoader = false;
            //安卓必须特殊处理，这个判断要在读文本之前
            if (_buildPlatform == "Android" && Application.isEditor == false)
            {
                _streamingFilePath = "jar:file://" + Application.dataPath + "!assets/Bundles/" + _buildPlatform + "/version.json";
                _fileLoackPath = _streamingFilePath;
                _isLocalFileLoader = false;
            }
            if (File.Exists(_streamingFilePath))
            {
                _fileLoackPath = _streamingFilePath;
                _isLocalFileLoader = true;
            }
            Debug.Log("persistentPath -> " + _localFilePath);
            if (File.Exists(_localFilePath))
            {
                _fileLoackPath = _localFilePath;
                _isLocalFileLoader = true;
            }

            if (string.IsNullOrEmpty(_fileLoackPath))
            {
                Debug.LogError(string.Format("GetLocalVersionInfo Failed ! File:{0} Is Not Existed!", _fileLoackPath));
                return null;
            }

            Debug.Log("GetLocalVersionInfo -> File Path -> " + _fileLoackPath);
            string _jsonStr = "";
            if (_isLocalFileLoader)
            {
                _jsonStr = File.ReadAllText(_fileLoackPath);
            }
            else
            {
                UnityWebRequest _versionFileLoader = UnityWebRequest.Get(_fileLoackPath);
                _versionFileLoader.timeout = 3;
                _versionFileLoader.SendWebRequest();

                while (!_versionFileLoader.isDone)
                {
                }

                if (_versionFileLoader.error != null)
                {
                    Debug.LogError("GetLocalVersionInfo -> versionFileLoader error ->" + _versionFileLoader.error);
                    return null;
                }
                _jsonStr = _versionFileLoader.downloadHandler.text;
            }

            // LitJson maps JSON fields to SVersionInfoR members by name. No exception from
            // malformed text is caught here.
            return JsonMapper.ToObject<SVersionInfoR>(_jsonStr);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void TryDeleteAssetBundle(string assetBundleName)
        {
            // Only the persistent folder is touched. A shipped streaming copy of the same bundle
            // stays, and later loads fall back to it.
            string platformName = SPlatformInfoR.GetBuildPlatformName();
            string tmpAssetBundleFullPath = Application.persistentDataPath + "/Bundles/" + platformName + "/" + assetBundleName;
            // This is the .manifest file that sits next to each bundle file.
            string tmpManifestFullPath = tmpAssetBundleFullPath + ".manifest";
            // Either file may be missing; each is deleted only if present, so calling this for an
            // unknown name does nothing.
            if (File.Exists(tmpAssetBundleFullPath))
            {
                File.Delete(tmpAssetBundleFullPath);
                Debug.Log(string.Format("TryDeleteAssetBundle -> Delete File:{0} Path:{1}", assetBundleName, tmpAssetBundleFullPath));
            }
            if (File.Exists(tmpManifestFullPath))
            {
                File.Delete(tmpManifestFullPath);
                Debug.Log(string.Format("TryDeleteAssetBundle -> Delete File:{0} Path:{1}", assetBundleName + ".manifest", tmpAssetBundleFullPath));
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SaveAssetBundle(string assetBundleName, byte[] assetBundleDatas)
        {
            string platformName = SPlatformInfoR.GetBuildPlatformName();
            // Saving to the persistent folder makes later loads prefer this copy over the
            // streaming one. A bundle already in assetBundlePool stays cached and is not reloaded
            // from the new file.
            string tmpAssetBundlePath = Application.persistentDataPath + "/Bundles/" + platformName + "/" + assetBundleName;
            string tmpStrPath = SToolFunctionR.GetAssetBundleFullPath(tmpAssetBundlePath);
            SToolFunctionR.MakeSurePathExisted(tmpStrPath);
            // WriteAllBytes replaces any existing file at this path.
            File.WriteAllBytes(tmpAssetBundlePath, assetBundleDatas);
            Debug.Log(string.Format("SResourceManager -> SaveAssetBundle abName:{0} abPath:{1}", assetBundleName , tmpAssetBundlePath));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SaveRemoteVersionJson(String versionInfo) {
            string _buildPlatform = SPlatformInfoR.GetBuildPlatformName();
            string _savePath = Application.persistentDataPath + "/Bundles/" + _buildPlatform + "/";

            // The folder is ensured before "version.json" is appended, so the directory exists
            // when the writer opens the file.
            SToolFunctionR.MakeSurePathExisted(_savePath);
            _savePath += "version.json";
            // This StreamWriter constructor overwrites an existing file. The text is stored as
            // given, without validation, and GetLocalVersionJson and GetLocalVersionInfo then read
            // this persistent copy first.
            StreamWriter _writer = new StreamWriter(_savePath);

            _writer.Write(versionInfo);
            _writer.Close();
            _writer.Dispose();

            Debug.Log(string.Format("SResourceManager -> SaveRemoteVersion -> SavePath:{0} VersionInfo:{1}", _savePath, versionInfo));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SaveRemoteVersion(SVersionInfoR versionInfo)
        {
            string _buildPlatform = SPlatformInfoR.GetBuildPlatformName();
            string _savePath = Application.persistentDataPath + "/Bundles/" + _buildPlatform + "/";

            // The object is serialized with LitJson, so GetLocalVersionInfo can map the saved text
            // back to SVersionInfoR.
            string _versionInfoJson = JsonMapper.ToJson(versionInfo);
            SToolFunctionR.MakeSurePathExisted(_savePath);
            _savePath += "version.json";
            // Any earlier version.json in the persistent folder is replaced, the same as in
            // SaveRemoteVersionJson.
            StreamWriter _writer = new StreamWriter(_savePath);

            _writer.Write(_versionInfoJson);
            _writer.Close();
            _writer.Dispose();

            Debug.Log(string.Format("SResourceManager -> SaveRemoteVersion -> SavePath:{0} VersionInfo:{1}", _savePath, _versionInfoJson));
        }
    }
}
