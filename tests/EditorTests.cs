using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EncryptedFileStore;
using MessageDialog;
using ProgressWindow;
using SFramework;
using Xunit;
using Application = UnityEngine.Application;

namespace Tests
{
    /// <summary>002_Framework's dialogs (run under xvfb-run), its licensing example, and SFramework's editor side (its platform: AssetsTests).</summary>
    public class EditorTests
    {
        [Fact]
        public void DialogsShowIconProgressTextsAndGradientAndOkCloses()
        {
            using (var progress = new ProgressForm())
            {
                progress.Show();
                Assert.Equal(new Size(16, 16), progress.Icon.Size);
                Assert.Equal(65, progress.Progress.Value);
                Assert.Equal("Loading...", progress.Text);
            }

            var message = new MessageForm { Title = "Heading", Message = "Body", PanelColor = Color.Red, PanelSecondaryColor = Color.Blue };
            message.Show();
            Control panel = message.Controls[0];
            Assert.Equal(new[] { "Body", "Heading", "OK" }, panel.Controls.Cast<Control>().Select(control => control.Text));
            using (var bitmap = new Bitmap(panel.Width, panel.Height))
            {
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, panel.Width, panel.Height));
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(0, panel.Height / 2).ToArgb());
                Color right = bitmap.GetPixel(panel.Width - 1, panel.Height / 2);
                Assert.True(right.B > 200 && right.R < 50, right.ToString());
            }
            ((Button)panel.Controls[2]).PerformClick();
            Assert.True(message.IsDisposed);
        }

        [Fact]
        public void LicenseExampleWritesItsFilesAndShowsTheKeyUntilOk()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string shown = null;
            EventHandler clickOk = (sender, e) =>
            {
                MessageForm message = System.Windows.Forms.Application.OpenForms.OfType<MessageForm>().FirstOrDefault();
                if (message != null && shown == null)
                {
                    shown = message.Message;
                    ((Button)message.Controls[0].Controls[2]).PerformClick();
                }
            };
            System.Windows.Forms.Application.Idle += clickOk;
            try
            {
                Assert.Equal(0, LicenseExample.Program.Main(new[] { folder }));
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= clickOk;
            }

            Assert.True(new FileInfo(Path.Combine(folder, "license.lic")).Length > 0);
            Assert.True(new FileInfo(Path.Combine(folder, "license.bin")).Length > 0);
            string id = CryptoHelper.ComposeDigestLabelOne(true, true, true, true);
            Assert.Equal("Hardware ID: " + id + "\nKey: " + CryptoHelper.LicenseKey.GenerateKey() + "\nIsValidKey(hardware ID): " + CryptoHelper.LicenseKey.IsValidKey(id, true, true, true, true), shown);
        }

        [Fact]
        public void EditorResourcesAndFileInfos()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Application.dataPath = Path.Combine(root, "Assets");
            string folder = Path.Combine(root, "Assets", "StreamingAssets", "prefabs");
            SToolFunctionE.MakeSurePathExisted(folder);
            SToolFunctionE.MakeSurePathExisted(folder);
            File.WriteAllText(Path.Combine(folder, "hero.s"), "Hero\n");
            Assert.Equal("hero", SResourceManagerE.LoadResource("Prefabs/Hero.s").name);
            Assert.Null(SResourceManagerE.LoadResource("Prefabs/Villain.s"));
            Assert.Equal("value from CS", SResourceManagerE.TestCall("lua"));

            SFileInfoE info = SToolFunctionE.CreateFileInfo("prefabs/hero.s", Path.Combine(folder, "hero.s"));
            Assert.Equal(new object[] { "prefabs/hero.s", 5 }, new object[] { info.fileName, info.fileSize });
            File.WriteAllText(Path.Combine(folder, "hero.s"), "Hero 2\n");
            Assert.NotEqual(info.hashInfo, SToolFunctionE.CreateFileInfo("prefabs/hero.s", Path.Combine(folder, "hero.s")).hashInfo);
            Assert.Equal("Bundles/Windows/ui/", SToolFunctionE.GetAssetBundleFullPath("Bundles/Windows/ui/panel.s"));
            Assert.Equal("1.5 KB/S", SToolFunctionE.GetDownloadSpeed(3 * 1024, 2));
            Assert.Equal("2 MB/S", SToolFunctionE.GetDownloadSpeed(2 * 1024 * 1024, 1));
            Assert.Equal("1.5 GB/S", SToolFunctionE.GetDownloadSpeed(3f * 1024 * 1024 * 1024, 2));
        }
    }
}
