using System;
using System.IO;
using System.Windows.Forms;
using EncryptedFileStore;
using MessageDialog;
using ProgressWindow;

namespace LicenseExample
{
    /// <summary>
    /// The licensing helper's example: shows ProgressForm while it writes a license file and the
    /// protected blob into the folder given, then MessageForm with this machine's hardware ID, the
    /// generated key and whether the key check accepts that ID, until the user closes it.
    /// Usage: LicenseExample.exe &lt;folder&gt;
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: LicenseExample.exe <folder>");
                return 1;
            }
            Directory.CreateDirectory(args[0]);
            ProgressForm progress = new ProgressForm();
            progress.Show();
            Application.DoEvents();
            new CryptoHelper.LicenseData().SaveWrapped(Path.Combine(args[0], "license.lic"));
            CryptoHelper.WriteProtectedBlobToFile(Path.Combine(args[0], "license.bin"));
            progress.Close();

            string id = CryptoHelper.ComposeDigestLabelOne(true, true, true, true);
            MessageForm message = new MessageForm();
            message.Title = "License";
            message.Message = "Hardware ID: " + id + "\nKey: " + CryptoHelper.LicenseKey.GenerateKey() + "\nIsValidKey(hardware ID): " + CryptoHelper.LicenseKey.IsValidKey(id, true, true, true, true);
            Console.WriteLine(message.Message.Replace("\n", Environment.NewLine));
            Application.Run(message);
            return 0;
        }
    }
}
