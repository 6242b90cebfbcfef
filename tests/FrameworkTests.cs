using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using EncryptedFileStore;
using StringLookup;
using Xunit;

namespace Tests
{
    public class FrameworkTests
    {
        private static string Group(string text)
        {
            byte[] digest = Lookup.ComputeDigest(Encoding.Unicode.GetBytes(text));
            return digest[3].ToString("X2") + digest[11].ToString("X2");
        }

        /// <summary>What the helper's AES made with that key, decrypted (UTF-8 text unless another encoding is given).</summary>
        private static string Open(byte[] data, byte[] key, Encoding encoding = null)
        {
            using (Aes aes = CryptoHelper.CreateCipher(key))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                return (encoding ?? Encoding.UTF8).GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static string Text(CryptoHelper.ConfigDocument document)
        {
            var stream = new MemoryStream();
            document.EVBwHfvfT3(new StreamWriter(stream));
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        [Fact]
        public void StringTableUnderItsTwoNamesAndMd5()
        {
            Assert.Equal("$this.Icon", Lookup.GetString(1582));
            Assert.Equal("SELECT * FROM Win32_DiskDrive", Lookup.GRQrwiNjOr(1951886063 ^ 1951890063));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", BitConverter.ToString(Lookup.PKNnebfM2(Encoding.ASCII.GetBytes("abc"))).Replace("-", ""));
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => Lookup.GetString(1));
        }

        [Fact]
        public void HashesColoursAndIcon()
        {
            Assert.Equal("E+IoVn6CSfzlMzfyXXlw3jvWirJlNCTHuPn9BeM8rt8=", CryptoHelper.HashToBase64("abc"));
            Assert.Equal(Convert.FromBase64String(CryptoHelper.HashToBase64("abc")), CryptoHelper.ComputeSha256Bytes("abc"));
            Assert.Equal("45FD1AF739F733E4", BitConverter.ToString(CryptoHelper.HashReversedUnicode("abc"), 0, 8).Replace("-", ""));
            Assert.Equal("007128255", CryptoHelper.LicenseKey.EncodeColor(Color.FromArgb(7, 128, 255)));
            Color color = CryptoHelper.LicenseKey.DecodeColor("007128255");
            Assert.Equal(new[] { 7, 128, 255 }, new[] { (int)color.R, color.G, color.B });

            using (var bitmap = new Bitmap(32, 32))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                CryptoHelper.LicenseKey.PaintIcon(SystemIcons.Error, graphics);
                Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(16, 16).ToArgb());
            }
        }

        [Fact]
        public void HardwareLabelsAndGeneratedKey()
        {
            Assert.Equal(string.Join("-", CryptoHelper.GetValueA(), CryptoHelper.GetValueB(), CryptoHelper.GetValueC(), CryptoHelper.GetValueD()), CryptoHelper.ComposeLabelOne(true, true, true, true));
            Assert.Equal(CryptoHelper.GetValueB() + "-" + CryptoHelper.GetValueD(), CryptoHelper.ComposeLabelOne(false, true, false, true));
            Assert.Equal(string.Join("-", CryptoHelper.GetValueE(), CryptoHelper.GetValueB(), CryptoHelper.GetValueC(), CryptoHelper.GetValueD()), CryptoHelper.ComposeLabelTwo(true, true, true, true));
            Assert.Equal(string.Join("-", CryptoHelper.GetValueA(), CryptoHelper.GetValueF(), CryptoHelper.GetValueG(), CryptoHelper.GetValueE()), CryptoHelper.ComposeLabelThree(true, true, true, true));
            Assert.Equal(string.Join("-", CryptoHelper.GetValueA(), CryptoHelper.GetValueF(), CryptoHelper.GetValueG(), CryptoHelper.GetValueH()), CryptoHelper.ComposeLabelFour(true, true, true, true));
            Assert.All(new[] { CryptoHelper.GetValueA(), CryptoHelper.GetValueB(), CryptoHelper.GetValueC(), CryptoHelper.GetValueD(), CryptoHelper.GetValueE(), CryptoHelper.GetValueG(), CryptoHelper.GetValueH(), CryptoHelper.GetValueK() }, v => Assert.NotEmpty(v));
            Assert.Matches("^([0-9A-F]{12})?$", CryptoHelper.GetValueF());

            var shape = new Regex("^[0-9A-F]{4}(-[0-9A-F]{4}){4}$");
            Func<bool, bool, bool, bool, string>[] labels = { CryptoHelper.ComposeDigestLabelOne, CryptoHelper.ComposeDigestLabelTwo, CryptoHelper.ComposeDigestLabelThree, CryptoHelper.ComposeDigestLabelFour };
            string[] fourth = { CryptoHelper.GetValueI(), CryptoHelper.GetValueJ(), CryptoHelper.GetValueK(), CryptoHelper.GetValueL() };
            for (int i = 0; i < 4; i++)
            {
                string id = labels[i](true, true, true, true);
                Assert.Matches(shape, id);
                Assert.Equal(Group(CryptoHelper.GetValueA()) + "-" + Group(CryptoHelper.GetValueF()) + "-" + Group(CryptoHelper.GetValueG()) + "-" + Group(fourth[i]), id.Substring(0, 19));
                string partial = labels[i](false, false, false, false);
                Assert.Matches(shape, partial);
                Assert.StartsWith("0000-", partial);
                Assert.NotEqual(partial.Substring(5, 4), labels[i](false, true, false, false).Substring(5, 4));
            }

            string key = CryptoHelper.LicenseKey.GenerateKey();
            Assert.Matches(shape, key);
            CryptoHelper.LicenseKey.CachedKey = "";
            Assert.Equal(key, CryptoHelper.LicenseKey.GenerateKey());
        }

        [Fact]
        public void KeyCheckAcceptsThisMachineOnlyInTheGroupsAskedFor()
        {
            Assert.False(CryptoHelper.LicenseKey.IsValidKey(null, false, false, false, false));
            Assert.False(CryptoHelper.LicenseKey.IsValidKey("0000-0000-0000", false, false, false, false));
            Assert.True(CryptoHelper.LicenseKey.IsValidKey("0000-0000-0000-0000", false, false, false, false));

            string id = CryptoHelper.ComposeDigestLabelOne(true, true, true, true);
            bool hasMac = CryptoHelper.GetValueF().Length == 12;
            Assert.True(CryptoHelper.LicenseKey.IsValidKey(id.ToLower(), true, hasMac, true, true));
            for (int group = 0; group < 4; group++)
            {
                char digit = id[group * 5];
                string changed = id.Substring(0, group * 5) + (digit == '0' ? '1' : '0') + id.Substring(group * 5 + 1);
                Assert.False(CryptoHelper.LicenseKey.IsValidKey(changed, group == 0, group == 1, group == 2, group == 3), changed);
                Assert.True(CryptoHelper.LicenseKey.IsValidKey(changed, group != 0, group != 1 && hasMac, group != 2, group != 3), changed);
            }
        }

        [Fact]
        public void RsaCipherCarriesTheKeyAndVerifiesMd5Signatures()
        {
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                var cipher = new CryptoHelper.RsaCipher();
                cipher.FromXmlString(rsa.ToXmlString(true));
                RSAParameters expected = rsa.ExportParameters(true);
                RSAParameters carried = cipher.ExportParameters(true);
                Assert.Equal(expected.Modulus, carried.Modulus);
                Assert.Equal(expected.Exponent, carried.Exponent);
                Assert.Equal(expected.D.SkipWhile(b => b == 0), carried.D);

                byte[] data = new byte[128];
                new Random(1).NextBytes(data);
                data[0] = 0;
                data[1] = 0;
                byte[] encrypted = cipher.EncryptValue(data);
                Assert.Equal(128, encrypted.Length);
                Assert.NotEqual(data, encrypted);
                Assert.Equal(data, cipher.DecryptValue(encrypted));

                byte[] message = Encoding.UTF8.GetBytes("license");
                byte[] signature = rsa.SignData(message, "MD5");
                Assert.True(cipher.VerifyData(message, signature));
                Assert.False(cipher.VerifyData(Encoding.UTF8.GetBytes("licence"), signature));
                signature[64] ^= 1;
                Assert.False(cipher.VerifyData(message, signature));
                Assert.False(cipher.VerifySignature(new byte[16], new byte[10]));

                Assert.Equal("Data length must equal key size", Assert.Throws<ArgumentException>(() => cipher.EncryptValue(new byte[10])).Message);
                Assert.Equal("Value is out of range", Assert.Throws<ArgumentException>(() => cipher.DecryptValue(Enumerable.Repeat((byte)0xFF, 128).ToArray())).Message);
                Assert.Equal("Missing key", Assert.Throws<ArgumentException>(() => new CryptoHelper.RsaCipher(1024).EncryptValue(new byte[128])).Message);
                var publicOnly = new CryptoHelper.RsaCipher();
                publicOnly.ImportParameters(rsa.ExportParameters(false));
                Assert.Equal("Missing private key", Assert.Throws<ArgumentException>(() => publicOnly.DecryptValue(new byte[128])).Message);
                Assert.True(publicOnly.VerifyData(message, rsa.SignData(message, "MD5")));
            }
        }

        [Fact]
        public void LicenseDocumentsEncryptAndSave()
        {
            var license = new CryptoHelper.LicenseData { LicenseId = "L-1", ProductName = "Game", CustomerName = " Ann ", CompanyName = "Co", ContactEmail = "a@co", SerialNumber = " S-9 ", IsLicensed = true, ExpiryDate = new DateTime(2027, 3, 4), G5SBX2Anlu = 30, COKB4VU8ug = 90, SeatCount = 5, MaxUsers = 6, MaxDevices = 7, Notes = "note", Kind = Licensing.LicenseLimit.Runtime_Minutes };
            license.Properties["a;b"] = "c&d\ne";
            license.Document.rUtbC5pJqW().FbrQRsH2KU(new CryptoHelper.ConfigSection("Inner"));
            byte[] keyring = CryptoHelper.Keyring.cxsbxmDQd3();

            string built = Text(license.BuildDocument());
            foreach (string entry in new[] { "[License]", "IsLicensed=True", "ExpiryDate=20270304", "TrialDays=30", "RuntimeMinutes=90", "Kind=Runtime_Minutes", "SeatCount=5", "MaxUsers=6", "MaxDevices=7", "Notes=note", "Properties=a&semi;b;c&amp&semi;d e;", "Document=091073110110101114093010" })
            {
                Assert.Contains(entry, built);
            }
            Assert.Contains("KeyData=" + Convert.ToBase64String(new CryptoHelper.KeyVerifier().cxsbxmDQd3()), built);
            Assert.DoesNotContain("KeyData=" + Convert.ToBase64String(keyring), built);

            Assert.Equal(built, Open(license.SerializeDocument(), keyring));
            Assert.Equal(built, Open(CryptoHelper.LicenseData.EncryptDocument(license.BuildDocument()), keyring));
            string composed = Text(license.Compose(false, false));
            Assert.Equal("[Identity]\nLicenseId=L-1\nProductName=Game\nCustomerName= Ann \nCompanyName=Co\nContactEmail=a@co\nSerialNumber= S-9 \n", composed.Replace("\r", ""));
            Assert.Equal(composed, Open(license.SerializeComposed(), keyring));
            Assert.Equal(built + composed, Open(license.SerializeComposedFull(), keyring));
            Assert.Equal("[Identity]\nLicenseId=L-1\nSerialNumber= S-9 \n", Open(license.SerializeComposedPartial(), keyring).Replace("\r", ""));

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            license.DlhsNg2QxE = new byte[] { 1, 2, 3 };
            license.SaveWrapped(Path.Combine(folder, "wrapped.lic"));
            string wrapper = Open(File.ReadAllBytes(Path.Combine(folder, "wrapped.lic")), CryptoHelper.DefaultKey);
            Assert.Contains("[Wrapper]", wrapper);
            Assert.Contains("Signature=AQID", wrapper);
            Match data = Regex.Match(wrapper, "Data=(\\S+)");
            Assert.Equal(built, Open(Convert.FromBase64String(data.Groups[1].Value), keyring));

            license.SaveComposed(Path.Combine(folder, "composed.lic"));
            Assert.Equal(composed, Open(File.ReadAllBytes(Path.Combine(folder, "composed.lic")), keyring));
            license.SaveWithRelativePaths(Path.Combine(folder, "plain.lic"), false);
            Assert.Equal("SerialNumber=S-9", File.ReadAllLines(Path.Combine(folder, "plain.lic"))[6]);
            Assert.Equal("CustomerName=Ann", File.ReadAllLines(Path.Combine(folder, "plain.lic"))[3]);
            Assert.Equal(" Ann ", license.CustomerName);
            license.SaveWithRelativePaths(Path.Combine(folder, "encrypted.lic"), true);
            Assert.Equal(File.ReadAllText(Path.Combine(folder, "plain.lic")), Open(File.ReadAllBytes(Path.Combine(folder, "encrypted.lic")), keyring));

            CryptoHelper.WriteProtectedBlobToFile(Path.Combine(folder, "blob.bin"));
            Assert.Equal(CryptoHelper.BuildLicenseText(), Open(File.ReadAllBytes(Path.Combine(folder, "blob.bin")), keyring, Encoding.Unicode));
            Assert.StartsWith("[License]", CryptoHelper.BuildLicenseText());
        }
    }
}
