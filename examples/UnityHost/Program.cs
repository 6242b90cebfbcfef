using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using LanriBex;
using SFramework;
using UnityEngine;
using UnityEngine.UI;

namespace UnityHost
{
    /// <summary>
    /// Does the Unity host's part on the engine's stand-in: sets Application's paths, builds the
    /// update canvas as instantiating its prefab would, starts the panels, then runs the update
    /// flow as a game script would.
    /// Usage: UnityHost.exe &lt;data folder (Assets, holding StreamingAssets/)&gt; &lt;persistent folder&gt; &lt;log server URL&gt;
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("Usage: UnityHost.exe <data folder> <persistent folder> <log server URL>");
                return 1;
            }
            Application.dataPath = Path.GetFullPath(args[0]);
            Application.streamingAssetsPath = Path.Combine(Application.dataPath, "StreamingAssets");
            Application.persistentDataPath = Path.GetFullPath(args[1]);
            Options.Instance.UploadErrorUrl = args[2];
            Print("Build target", UnityEditor.EditorUserBuildSettings.activeBuildTarget + " -> " + SPlatformInfoR.BuildPlatformName);

            GameObject canvas = InstantiateUpdateCanvas();
            GameObject panelTips = canvas.transform.Find("Panel_Tips").gameObject;
            Text updateInfo = canvas.transform.Find("Panel_Update/Text_Info").gameObject.GetComponent<Text>();
            Image progress = canvas.transform.Find("Panel_Update/Image_Progress").gameObject.GetComponent<Image>();
            Text tipsTitle = canvas.transform.Find("Panel_Tips/Text_Title").gameObject.GetComponent<Text>();
            Text tipsInfo = canvas.transform.Find("Panel_Tips/Text_Info").gameObject.GetComponent<Text>();
            Button yes = canvas.transform.Find("Panel_Tips/Button_Yes").gameObject.GetComponent<Button>();
            SUIPanelUpdate update = canvas.AddComponent<SUIPanelUpdate>();
            SUIPanelTips tips = canvas.AddComponent<SUIPanelTips>();
            canvas.SendMessage("Start");
            Print("Tips panel", tipsTitle.text + " / " + tipsInfo.text);

            SEventManager.RegisterEvent(SEventManager.EVENT.UPDATE_PROGRESS, (ev, eventArgs) =>
            {
                update.SetProgressPercent((float)eventArgs[0]);
                update.SetUpdateInfo((string)eventArgs[1]);
            });

            SVersionInfoR local = SResourceManagerR.GetLocalVersionInfo();
            Print("Local version", local == null ? "none" : local.version + " (" + local.fileCount + " files)");
            int remoteVersion = (local == null ? 0 : local.version) + 1;
            tips.ShowTips("Update", "Version " + remoteVersion + " is out. Update now?", () =>
            {
                byte[] bundle = Encoding.UTF8.GetBytes("Hero\n");
                SResourceManagerR.SaveAssetBundle("prefabs/hero.s", bundle);
                SResourceManagerR.SaveRemoteVersion(new SVersionInfoR { version = remoteVersion, fileCount = 1, fileInfo = new List<SFileInfoR> { new SFileInfoR { fileName = "prefabs/hero.s", hashInfo = "", fileSize = bundle.Length } } });
                SEventManager.FireEvent(SEventManager.EVENT.UPDATE_PROGRESS, 1f, "Updated to version " + remoteVersion);
            }, () => Print("Update", "skipped"));
            Print("Tips panel", (panelTips.activeSelf ? "shown: " : "hidden: ") + tipsTitle.text + " / " + tipsInfo.text);
            yes.onClick.Invoke();
            Print("Tips panel", panelTips.activeSelf ? "shown" : "hidden after Yes");

            string bundles = Path.Combine(Application.persistentDataPath, "Bundles", SPlatformInfoR.GetBuildPlatformName());
            foreach (string file in Directory.GetFiles(bundles, "*", SearchOption.AllDirectories))
            {
                Print("Saved", file + " (" + SToolFunctionR.GetFileSize(file) + " B)");
            }
            Print("Saved version", SResourceManagerR.GetLocalVersionJson());
            Print("Update panel", updateInfo.text + ", progress " + progress.fillAmount);

            UnityEngine.Object asset = SResourceManagerR.LoadResource("Prefabs/Hero");
            Print("Loaded resource", asset == null ? "none" : asset.name);

            // The editor side, as the editor (this host) calls it.
            Print("Editor TestCall", SResourceManagerE.TestCall("UnityHost"));
            UnityEngine.Object editorAsset = SResourceManagerE.LoadResource("Prefabs/Hero.s");
            Print("Editor resource", editorAsset == null ? "none" : editorAsset.name);
            Print("Editor platform", SPlatformInfoE.BuildPlatformName);
            var editorVersion = new SVersionInfoE { version = remoteVersion, fileInfo = new List<SFileInfoE>() };
            foreach (string file in Directory.GetFiles(bundles, "*.s", SearchOption.AllDirectories))
            {
                SFileInfoE info = SToolFunctionE.CreateFileInfo(file.Substring(bundles.Length + 1), file);
                editorVersion.fileInfo.Add(info);
                Print("Editor file info", info.fileName + " in " + SToolFunctionE.GetAssetBundleFullPath(file) + ", hash " + info.hashInfo + ", " + info.fileSize + " B");
            }
            editorVersion.fileCount = editorVersion.fileInfo.Count;
            int editorBytes = editorVersion.fileInfo.Sum(info => info.fileSize);
            Print("Editor version info", editorVersion.version + ", " + editorVersion.fileCount + " files, speed text for " + editorBytes + " in 1 s: " + SToolFunctionE.GetDownloadSpeed(editorBytes, 1f));
            string editorFolder = Path.Combine(Application.persistentDataPath, "Editor");
            SToolFunctionE.MakeSurePathExisted(editorFolder);
            Print("Editor folder", editorFolder + (Directory.Exists(editorFolder) ? " exists" : " missing"));

            var uploaded = new ManualResetEvent(false);
            string upload = "timed out";
            UploadLogger uploader = (UploadLogger)Log.ILog;
            uploader.OnUpload = () => { upload = "done"; uploaded.Set(); };
            uploader.OnUploadFailed = e => { upload = "failed: " + e.Message; uploaded.Set(); };
            Log.Info("UnityHost updated to version " + remoteVersion + ", loaded " + (asset == null ? "nothing" : asset.name));
            uploaded.WaitOne(10000);
            Thread.Sleep(200); // the upload's callback returns before the process ends
            Print("Log upload", upload);
            return 0;
        }

        /// <summary>Builds Canvas_Update(Clone) with its panels, as instantiating the update canvas prefab would.</summary>
        public static GameObject InstantiateUpdateCanvas()
        {
            GameObject canvas = new GameObject("Canvas_Update(Clone)");
            GameObject panelUpdate = Child(canvas, "Panel_Update");
            Child(panelUpdate, "Text_Info").AddComponent<Text>();
            Child(panelUpdate, "Image_Progress").AddComponent<Image>();
            GameObject panelTips = Child(canvas, "Panel_Tips");
            Child(panelTips, "Text_Title").AddComponent<Text>();
            Child(panelTips, "Text_Info").AddComponent<Text>();
            Child(panelTips, "Button_Yes").AddComponent<Button>();
            Child(panelTips, "Button_No").AddComponent<Button>();
            return canvas;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        private static void Print(string what, string value)
        {
            Console.WriteLine("== " + what + ": " + value);
        }
    }
}
