// Stand-in for the Unity engine (UnityEngine): not Unity, only the members that this
// project's three parts and their hosts call, so that the code builds and runs outside
// the engine. What the engine sets by itself (Application's paths and platform) the host
// sets here; the engine's messages (Awake, Start, Update, OnDestroy) are sent by
// AddComponent, SendMessage and Object.Destroy.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; }
        }

        public static bool isPlaying { get; set; } = true;

        public static string dataPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "Assets");

        public static string streamingAssetsPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "Assets/StreamingAssets");

        public static string persistentDataPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "Persistent");

        public static string identifier { get; set; } = "com.Company.ProductName";

        public static string version { get; set; } = "1.0";

        public static string unityVersion { get; set; } = "stand-in";
    }

    /// <summary>The engine's console: messages go to this process's standard output and error.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            System.Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            System.Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class SystemInfo
    {
        /// <summary>A stable id of this machine: the hex SHA-1 of its name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (var sha = SHA1.Create())
                {
                    return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)).Select(b => b.ToString("x2")));
                }
            }
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>Destroys a GameObject (its components and children) or one component, sending OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            var gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.Destroy();
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
                (component as MonoBehaviour)?.Send("OnDestroy");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Calls this behaviour's own method of that name, as the engine sends its messages.</summary>
        internal void Send(string methodName)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        private Transform parent;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>The child at a path of names separated by '/', or null.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(child => child.gameObject.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        internal IEnumerable<Transform> Children
        {
            get { return children.ToArray(); }
        }
    }

    public sealed class GameObject : Object
    {
        private static readonly List<GameObject> live = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            live.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        /// <summary>The first live GameObject of that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return live.FirstOrDefault(o => o.name == name);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Adds a component; a MonoBehaviour gets its Awake, as in the engine.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            return component;
        }

        /// <summary>Sends a message (Start, Update, …) to every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Send(methodName);
            }
        }

        internal void Destroy()
        {
            live.Remove(this);
            foreach (Transform child in transform.Children)
            {
                child.gameObject.Destroy();
            }
            transform.SetParent(null);
            SendMessage("OnDestroy");
            components.Clear();
        }
    }

    /// <summary>
    /// The stand-in's asset bundle: a plain text file. Each line names one asset that the
    /// bundle holds ("name.unity" lines are scenes); a line "bundle: dependency …" is an
    /// entry of the platform's manifest, and a bundle with such lines gives the manifest
    /// for LoadAsset("AssetBundleManifest").
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly List<string> assets = new List<string>();
        private readonly AssetBundleManifest manifest = new AssetBundleManifest();

        /// <summary>The bundle at a path (an .apk's entry as "app.apk!assets/…"), or null when there is none.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string text = Packed.ReadAllText(path);
            if (text == null)
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path) };
            foreach (string line in text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    bundle.assets.Add(line);
                }
                else
                {
                    bundle.manifest.dependencies[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                }
            }
            return bundle;
        }

        public bool isStreamedSceneAssetBundle
        {
            get { return assets.Count > 0 && assets.All(a => a.EndsWith(".unity")); }
        }

        /// <summary>The asset of that name (case ignored), or null.</summary>
        public Object LoadAsset(string name)
        {
            if (name == "AssetBundleManifest" && manifest.dependencies.Count > 0)
            {
                return manifest;
            }
            string asset = assets.FirstOrDefault(a => string.Equals(a, name, StringComparison.OrdinalIgnoreCase));
            return asset == null ? null : new Object { name = asset };
        }
    }

    public class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();

        /// <summary>Every bundle that this one needs, directly or through another, deepest first.</summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            List<string> all = new List<string>();
            Collect(assetBundleName, all);
            return all.ToArray();
        }

        private void Collect(string assetBundleName, List<string> all)
        {
            string[] direct;
            if (!dependencies.TryGetValue(assetBundleName, out direct))
            {
                return;
            }
            foreach (string dependency in direct.Where(d => !all.Contains(d)))
            {
                Collect(dependency, all);
                all.Add(dependency);
            }
        }
    }

    /// <summary>Reads a file, or an entry of a zip (.apk) named as "archive!entry".</summary>
    internal static class Packed
    {
        internal static string ReadAllText(string path)
        {
            int bang = path.IndexOf('!');
            if (bang < 0)
            {
                return File.Exists(path) ? File.ReadAllText(path) : null;
            }
            if (!File.Exists(path.Substring(0, bang)))
            {
                return null;
            }
            using (ZipArchive archive = ZipFile.OpenRead(path.Substring(0, bang)))
            {
                ZipArchiveEntry entry = archive.GetEntry(path.Substring(bang + 1).TrimStart('/'));
                if (entry == null)
                {
                    return null;
                }
                using (StreamReader reader = new StreamReader(entry.Open()))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    /// <summary>Reads "jar:file://archive!entry" (an .apk's entry) or a local file; done when SendWebRequest returns.</summary>
    public class UnityWebRequest
    {
        private string url;

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest { url = url };
        }

        public int timeout { get; set; }

        public bool isDone { get; private set; }

        public string error { get; private set; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public void SendWebRequest()
        {
            string path = url.StartsWith("jar:") ? url.Substring(4) : url;
            path = path.StartsWith("file://") ? path.Substring(7) : path;
            try
            {
                downloadHandler.text = Packed.ReadAllText(path);
                error = downloadHandler.text == null ? "Not found: " + url : null;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Image : Component
    {
        public float fillAmount { get; set; } = 1;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }
}
