using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using SFramework;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AssetsTests
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "sframework-" + Guid.NewGuid().ToString("N"));
        private static readonly string Streaming = Path.Combine(Root, "Assets", "StreamingAssets", "Bundles", "Windows");
        private static readonly string Persistent = Path.Combine(Root, "persistent", "Bundles", "Windows");

        public AssetsTests()
        {
            Application.platform = RuntimePlatform.WindowsEditor;
            Application.dataPath = Path.Combine(Root, "Assets");
            Application.streamingAssetsPath = Path.Combine(Root, "Assets", "StreamingAssets");
            Application.persistentDataPath = Path.Combine(Root, "persistent");
            EditorUserBuildSettings.activeBuildTarget = BuildTarget.StandaloneWindows64;
        }

        private static void Write(string folder, string file, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
            File.WriteAllText(Path.Combine(folder, file), text);
        }

        /// <summary>What the action wrote to the Unity console (standard output and error).</summary>
        private static string Console(Action action)
        {
            TextWriter stdout = System.Console.Out;
            TextWriter stderr = System.Console.Error;
            var console = new StringWriter();
            System.Console.SetOut(console);
            System.Console.SetError(console);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetOut(stdout);
                System.Console.SetError(stderr);
            }
            return console.ToString();
        }

        private static void ForgetManifest()
        {
            typeof(SResourceManagerR).GetField("mainManifest", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void LoadResourceDependenciesFirstPersistentOverStreamingThenFromPool()
        {
            Write(Streaming, "Windows", "ui/panel.s: ui/atlas.s\nui/atlas.s: ui/font.s\n");
            Write(Streaming, "ui/panel.s", "Panel\n");
            Write(Streaming, "ui/atlas.s", "Atlas\n");
            Write(Streaming, "ui/font.s", "Font\n");
            Write(Persistent, "ui/panel.s", "PANEL\n");
            ForgetManifest();
            UnityEngine.Object asset = null;

            string first = Console(() => asset = SResourceManagerR.LoadResource("UI/Panel"));
            Assert.Equal("PANEL", asset.name);
            int font = first.IndexOf("Load By File AssetName:font");
            int atlas = first.IndexOf("Load By File AssetName:atlas");
            Assert.True(font >= 0 && font < atlas && atlas < first.IndexOf("Load By File AssetName:panel"), first);

            string second = Console(() => asset = SResourceManagerR.LoadResource("ui/panel"));
            Assert.Equal("PANEL", asset.name);
            Assert.Contains("Load By Cache AsetName:panel", second);
            Assert.DoesNotContain("Load By File", second);

            string missing = Console(() => asset = SResourceManagerR.LoadResource("ui/missing"));
            Assert.Null(asset);
            Assert.Contains("Error: LoadOneAssetBundle Failed ! File:ui/missing.s", missing);
        }

        [Fact]
        public void VersionFilesPersistentOverStreamingAndSaved()
        {
            EditorUserBuildSettings.activeBuildTarget = BuildTarget.iOS;
            Application.isPlaying = false;
            try
            {
                string none = Console(() => Assert.Null(SResourceManagerR.GetLocalVersionInfo()));
                Assert.Contains("Error: GetLocalVersionInfo Failed", none);
            }
            finally
            {
                EditorUserBuildSettings.activeBuildTarget = BuildTarget.StandaloneWindows64;
                Assert.Equal("Windows", SPlatformInfoR.GetBuildPlatformName());
                Application.isPlaying = true;
            }

            File.Delete(Path.Combine(Persistent, "version.json"));
            Write(Streaming, "version.json", "{\"version\":3,\"fileCount\":0,\"fileInfo\":[]}");
            Assert.Equal(3, SResourceManagerR.GetLocalVersionInfo().version);

            SResourceManagerR.SaveRemoteVersion(new SVersionInfoR { version = 4, fileCount = 1, fileInfo = new List<SFileInfoR> { new SFileInfoR { fileName = "a.s", hashInfo = "h", fileSize = 9 } } });
            SVersionInfoR saved = SResourceManagerR.GetLocalVersionInfo();
            Assert.Equal(4, saved.version);
            Assert.Equal("a.s", saved.fileInfo[0].fileName);
            Assert.Equal(9, saved.fileInfo[0].fileSize);

            SResourceManagerR.SaveRemoteVersionJson("{\"version\":5}");
            Assert.Equal("{\"version\":5}", SResourceManagerR.GetLocalVersionJson());
            Assert.Equal("{\"version\":5}", File.ReadAllText(Path.Combine(Persistent, "version.json")));
        }

        [Fact]
        public void AndroidPlayerReadsFromInsideTheApk()
        {
            string apk = Path.Combine(Root, "game.apk");
            using (ZipArchive zip = ZipFile.Open(apk, ZipArchiveMode.Create))
            {
                foreach (var entry in new Dictionary<string, string> { { "Android", "apk/hero.s: apk/base.s" }, { "apk/hero.s", "Hero" }, { "apk/base.s", "Base" }, { "version.json", "{\"version\":7}" } })
                {
                    using (var writer = new StreamWriter(zip.CreateEntry("assets/Bundles/Android/" + entry.Key).Open()))
                    {
                        writer.Write(entry.Value);
                    }
                }
            }
            Application.platform = RuntimePlatform.Android;
            Application.dataPath = apk;
            ForgetManifest();
            try
            {
                Assert.Equal(7, SResourceManagerR.GetLocalVersionInfo().version);
                Assert.Equal("Hero", SResourceManagerR.LoadResource("apk/hero").name);
            }
            finally
            {
                ForgetManifest();
            }
        }

        [Fact]
        public void SaveAndDeleteAssetBundle()
        {
            SResourceManagerR.SaveAssetBundle("new/deep/item.s", Encoding.UTF8.GetBytes("Item\n"));
            string path = Path.Combine(Persistent, "new", "deep", "item.s");
            Assert.Equal("Item\n", File.ReadAllText(path));
            File.WriteAllText(path + ".manifest", "");

            SResourceManagerR.TryDeleteAssetBundle("new/deep/item.s");
            Assert.False(File.Exists(path));
            Assert.False(File.Exists(path + ".manifest"));
        }

        [Fact]
        public void BuildPlatformFromEditorTargetOrPlayerRuntimeAndEditorSide()
        {
            Application.isPlaying = false;
            try
            {
                EditorUserBuildSettings.activeBuildTarget = BuildTarget.Android;
                Assert.Equal("Android", SPlatformInfoR.BuildPlatformName);
                Assert.Equal("Android", SPlatformInfoE.GetBuildPlatformName());
                EditorUserBuildSettings.activeBuildTarget = BuildTarget.iOS;
                Assert.Equal("iOS", SPlatformInfoE.BuildPlatformName);
                EditorUserBuildSettings.activeBuildTarget = BuildTarget.StandaloneOSX;
                Assert.Equal("MacOS", SPlatformInfoR.GetBuildPlatformName());
                EditorUserBuildSettings.activeBuildTarget = BuildTarget.StandaloneLinux64;
                Assert.Equal("Windows", SPlatformInfoR.GetBuildPlatformName());
                Assert.Equal("pc", SPlatformInfoE.GetBuildPlatformName());

                Application.platform = RuntimePlatform.IPhonePlayer;
                Assert.Equal("iOS", SPlatformInfoR.BuildPlatformName);
                Assert.Equal("iOS", SPlatformInfoE.BuildPlatformName);
                Application.platform = RuntimePlatform.OSXPlayer;
                Assert.Equal("MacOS", SPlatformInfoR.GetBuildPlatformName());
                Application.platform = RuntimePlatform.Android;
                Assert.Equal("Android", SPlatformInfoE.GetBuildPlatformName());
            }
            finally
            {
                Application.platform = RuntimePlatform.WindowsEditor;
                EditorUserBuildSettings.activeBuildTarget = BuildTarget.StandaloneWindows64;
                Assert.Equal("Windows", SPlatformInfoR.GetBuildPlatformName());
                Application.isPlaying = true;
            }
        }

        [Fact]
        public void ToolFunctions()
        {
            Write(Persistent, "size/seven.s", "1234567");
            Assert.Equal(7, SToolFunctionR.GetFileSize(Path.Combine(Persistent, "size/seven.s")));
            Assert.Equal("Bundles/Windows/ui/", SToolFunctionR.GetAssetBundleFullPath("Bundles/Windows/ui/panel.s"));
            Assert.Equal("512 B/s", SToolFunctionR.GetDownloadSpeed(1024, 2));
            Assert.Equal("1.5 KB/s", SToolFunctionR.GetDownloadSpeed(1536, 1));
            Assert.Equal("3 MB/s", SToolFunctionR.GetDownloadSpeed(6 * 1024 * 1024, 2));
            string folder = Path.Combine(Root, "made", "here");
            SToolFunctionR.MakeSurePathExisted(folder);
            SToolFunctionR.MakeSurePathExisted(folder);
            Assert.True(Directory.Exists(folder));
        }

        [Fact]
        public void EventsFireWithArgsQueueInsideCallbacksAndSceneCallbacksAreDropped()
        {
            var seen = new List<string>();
            SEventManager.EventCallbackDelegate scene = (ev, args) =>
            {
                seen.Add("start " + args[0]);
                if ((int)args[0] == 1)
                {
                    SEventManager.FireEvent(ev, 2);
                }
                seen.Add("end " + args[0]);
            };
            SEventManager.EventCallbackDelegate global = (ev, args) => seen.Add("global " + args[0]);
            SEventManager.RegisterEvent(SEventManager.EVENT.UPDATE_PROGRESS, scene);
            SEventManager.RegisterGlobalEvent(SEventManager.EVENT.UPDATE_PROGRESS, global);

            SEventManager.FireEvent(SEventManager.EVENT.UPDATE_PROGRESS, 1);
            Assert.Equal(new[] { "start 1", "end 1", "global 1", "start 2", "end 2", "global 2" }, seen);

            seen.Clear();
            SEventManager.DestroyAllSceneEvent();
            SEventManager.FireEvent(SEventManager.EVENT.UPDATE_PROGRESS, 3);
            Assert.Equal(new[] { "global 3" }, seen);

            SEventManager.UnregisterEvent(SEventManager.EVENT.UPDATE_PROGRESS, global);
            SEventManager.FireEvent(SEventManager.EVENT.UPDATE_PROGRESS, 4);
            Assert.Equal(new[] { "global 3" }, seen);
        }

        private static T Part<T>(GameObject canvas, string path)
        {
            return canvas.transform.Find(path).gameObject.GetComponent<T>();
        }

        [Fact]
        public void UpdatePanelsThroughTheirLifecycle()
        {
            GameObject canvas = UnityHost.Program.InstantiateUpdateCanvas();
            GameObject tips = canvas.transform.Find("Panel_Tips").gameObject;
            Text info = Part<Text>(canvas, "Panel_Update/Text_Info");
            Image progress = Part<Image>(canvas, "Panel_Update/Image_Progress");
            Text title = Part<Text>(canvas, "Panel_Tips/Text_Title");
            Text tipsInfo = Part<Text>(canvas, "Panel_Tips/Text_Info");
            Button yes = Part<Button>(canvas, "Panel_Tips/Button_Yes");
            Button no = Part<Button>(canvas, "Panel_Tips/Button_No");
            try
            {
                SUIPanelUpdate panelUpdate = canvas.AddComponent<SUIPanelUpdate>();
                SUIPanelTips panelTips = canvas.AddComponent<SUIPanelTips>();
                Assert.False(tips.activeSelf);
                canvas.SendMessage("Start");
                Assert.Equal("UpdateTips", title.text);
                Assert.Equal("Prepare For Update.", tipsInfo.text);

                panelUpdate.SetProgressPercent(-0.5f);
                Assert.Equal(0f, progress.fillAmount);
                panelUpdate.SetProgressPercent(1.5f);
                Assert.Equal(1f, progress.fillAmount);
                panelUpdate.SetProgressPercent(0.25f);
                Assert.Equal(0.25f, progress.fillAmount);
                panelUpdate.SetUpdateInfo("Downloading");
                Assert.Equal("Downloading", info.text);

                var clicks = new List<string>();
                panelTips.ShowTips("Update", "Version 2", () => clicks.Add("yes"), () => clicks.Add("no"));
                Assert.True(tips.activeSelf);
                Assert.Equal("Update", title.text);
                Assert.Equal("Version 2", tipsInfo.text);
                no.onClick.Invoke();
                Assert.False(tips.activeSelf);
                Assert.Equal(new[] { "no" }, clicks);

                panelTips.ShowTips("Update", "Version 3", () =>
                {
                    clicks.Add("yes");
                    panelTips.ShowTips("Restart", "Restart now?", () => clicks.Add("restart"), null);
                }, () => clicks.Add("no"));
                yes.onClick.Invoke();
                Assert.True(tips.activeSelf);
                Assert.Equal("Restart", title.text);
                yes.onClick.Invoke();
                Assert.False(tips.activeSelf);
                Assert.Equal(new[] { "no", "yes", "restart" }, clicks);
            }
            finally
            {
                UnityEngine.Object.Destroy(canvas);
            }
        }
    }
}
