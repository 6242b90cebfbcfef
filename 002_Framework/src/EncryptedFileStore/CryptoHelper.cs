/*
 * Turns a LicenseData instance into a ConfigDocument and then into encrypted bytes or files.
 * BuildDocument fills one section from the instance's fields, and Compose, called with two flags,
 * supplies the other layouts. Each Serialize method writes its document through EVBwHfvfT3 into a
 * MemoryStream and passes that stream to CryptoHelper.EncryptStreamSelectedKeys with true. Wrap
 * stores already encrypted bytes and DlhsNg2QxE as Base64 in a second document and encrypts it
 * with false, so SaveWrapped writes two layers. MakeRelativePath and MakeAbsolutePath convert
 * stored paths against a save location, and SaveWithRelativePaths applies the first around a save
 * and then puts the properties back.
 */
using System;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Management;
using UnityEngine;
using LitJson;
using Debug = UnityEngine.Debug;
using System.Dynamic;
using UnityEngine.Events;

namespace EncryptedFileStore
{
    internal sealed partial class CryptoHelper
    {
        internal sealed partial class LicenseData
        {
            /// <summary>
            /// A new document and section are built on each call. Every entry is added with an
            /// empty third argument, and all key names come from StringLookup.
            /// </summary>
            public ConfigDocument BuildDocument()
            {
                ConfigDocument document = new ConfigDocument();
                ConfigSection section = new ConfigSection(StringLookup.Lookup.GRQrwiNjOr(1028928010 ^ 1028918758)); {
                    // Each Keyring byte is formatted with a looked-up format string and appended
                    // with no separator. The loop calls Keyring.cxsbxmDQd3() twice per byte, once
                    // for the bound and once for the element.
                    string keyringHex = ""; for (int i = 0; i < Keyring.cxsbxmDQd3().Length; i++) keyringHex += Keyring.cxsbxmDQd3()[i].ToString(StringLookup.Lookup.GRQrwiNjOr(63824315 ^ 63828771)); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(-865450910 ^ -865437720), keyringHex, "");
                    // The expiry date is stored as year, month and day, each formatted on its own
                    // and joined with no separator, so the entry carries no time of day.
                    section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(unchecked(-(-655354606)) ^ 655348468), IsLicensed.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(170157201 ^ 170155221), ExpiryDate.Year.ToString(StringLookup.Lookup.GRQrwiNjOr(unchecked(-939877896 + -1770012333) ^ 1585072619)) + ExpiryDate.Month.ToString(StringLookup.Lookup.GRQrwiNjOr(1797759261 ^ -860954341 ^ -1484172626)) + ExpiryDate.Day.ToString(StringLookup.Lookup.GRQrwiNjOr(544941610 ^ 544945282)), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(206948320 ^ 206961624), G5SBX2Anlu.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(unchecked(-(-1587287444)) ^ 1587290858), IsActivated.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(398494909 ^ 1191119190 ^ 1363128911), AllowOffline.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(477288490 ^ 477294560), ShowReminder.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(498565350 ^ 498579218), AutoRenew.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(477288490 ^ 477291584), IsEnterprise.ToString(), "");
                    // KeyData is assigned a fresh value from a new KeyVerifier before it is stored
                    // as Base64. Calling BuildDocument therefore changes KeyData on this instance,
                    // and the new value stays after the method returns.
                    section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(398494909 ^ 1191119190 ^ 1363130699), Kind.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(-1511682835 ^ -1511673793), SeatCount.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(-187823129 ^ 1030371356 ^ -911996775), COKB4VU8ug.ToString(), ""); KeyData = new KeyVerifier().cxsbxmDQd3(); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(-544796747 ^ -544780379), Convert.ToBase64String(KeyData), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(-1165481384 >> 3 ^ -145670421), UsesDefaultKey.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(-52950476 ^ -52940324), IsTrusted.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(2028592045 ^ 2028593537), MaxUsers.ToString(), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(703132630 ^ 703121802), MaxDevices.ToString(), ""); }
                // The instance's Document property, not the local document, is written into the
                // stream. Each resulting byte is formatted the same way as the keyring bytes.
                MemoryStream stream = new MemoryStream(); StreamWriter writer = new StreamWriter(stream); Document.EVBwHfvfT3(writer); byte[] bytes = stream.ToArray(); string documentHex = ""; for (int j = 0; j < bytes.Length; j++) documentHex += bytes[j].ToString(StringLookup.Lookup.GRQrwiNjOr(-1165481384 >> 3 ^ -145680429));
                // The writer and stream are closed only after ToArray has copied the bytes, so
                // closing them does not change documentHex.
                writer.Close(); stream.Close(); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(-29817429 >> 5 ^ -948115), documentHex, "");
                // Each key and value from Properties gets two replacements and is then joined with
                // a separator and a terminator. The whole text gets one more replacement
                // afterwards. An empty collection stores an empty string.
                section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(1686078446 ^ 1686092846), Notes, ""); string propertiesText = ""; IDictionaryEnumerator enumerator = Properties.GetEnumerator(); while (enumerator.MoveNext()) propertiesText += enumerator.Key.ToString().Replace(StringLookup.Lookup.GRQrwiNjOr(-1342810245 ^ -1342807211), StringLookup.Lookup.GRQrwiNjOr(~-1042616453 ^ 1042621616)).Replace(StringLookup.Lookup.GRQrwiNjOr(-894403599 + 1730456233 ^ 836055886), StringLookup.Lookup.GRQrwiNjOr(-(-1587287444) ^ 1587290576)) + StringLookup.Lookup.GRQrwiNjOr(-478577749 + 1416105529 ^ 937532464) + enumerator.Value.ToString().Replace(StringLookup.Lookup.GRQrwiNjOr(334788280 ^ 334774934), StringLookup.Lookup.GRQrwiNjOr(-289170170 ^ -289167054)).Replace(StringLookup.Lookup.GRQrwiNjOr(1105886790 - -487979594 ^ 1593863492), StringLookup.Lookup.GRQrwiNjOr(-23079812 << 6 ^ -1477104828)) + StringLookup.Lookup.GRQrwiNjOr(2028592045 ^ 2028588665); propertiesText = propertiesText.Replace(StringLookup.Lookup.GRQrwiNjOr(-2122581891 ^ -2122581687), StringLookup.Lookup.GRQrwiNjOr(2088654596 ^ 2088657744));
                section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(unchecked(1636888935 + 1605041095) ^ -1053042316), propertiesText, "");
                // The section is attached only after all of its entries are set.
                document.rUtbC5pJqW().FbrQRsH2KU(section); return document;
            }
            public byte[] SerializeComposed()
            {
                // The three composed serializers differ only in the flags they pass to Compose:
                // (false,false), (true,false) and (false,true).
                ConfigDocument document = Compose(false, false);
                MemoryStream stream = new MemoryStream(); StreamWriter writer = new StreamWriter(stream); document.EVBwHfvfT3(writer);
                return new CryptoHelper().EncryptStreamSelectedKeys(stream, true);
            }
            public byte[] SerializeComposedFull()
            {
                ConfigDocument document = Compose(true, false);
                MemoryStream stream = new MemoryStream(); StreamWriter writer = new StreamWriter(stream); document.EVBwHfvfT3(writer);
                return new CryptoHelper().EncryptStreamSelectedKeys(stream, true);
            }
            public byte[] SerializeComposedPartial()
            {
                ConfigDocument document = Compose(false, true);
                MemoryStream stream = new MemoryStream(); StreamWriter writer = new StreamWriter(stream); document.EVBwHfvfT3(writer);
                return new CryptoHelper().EncryptStreamSelectedKeys(stream, true);
            }
            public byte[] SerializeDocument()
            {
                // Follows the same stream-and-encrypt path as the composed variants, but the
                // layout comes from BuildDocument, so this call also overwrites KeyData.
                ConfigDocument document = BuildDocument();
                MemoryStream stream = new MemoryStream(); StreamWriter writer = new StreamWriter(stream); document.EVBwHfvfT3(writer);
                return new CryptoHelper().EncryptStreamSelectedKeys(stream, true);
            }
            /// <summary>
            /// Encrypts any caller-supplied document with the same true setting, without using
            /// state from a LicenseData instance.
            /// </summary>
            public static byte[] EncryptDocument(ConfigDocument document)
            {
                MemoryStream stream = new MemoryStream(); StreamWriter writer = new StreamWriter(stream); document.EVBwHfvfT3(writer);
                return new CryptoHelper().EncryptStreamSelectedKeys(stream, true);
            }
            public void SaveWrapped(string path)
            {
                // The data is encrypted twice: first the built document with true, then Wrap's
                // wrapper with false. FileMode.Create replaces any existing file at path.
                byte[] data = SerializeDocument(); data = Wrap(data); FileStream file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                file.Write(data, 0, data.Length); file.Close();
            }
            public byte[] Wrap(byte[] data)
            {
                // The payload and DlhsNg2QxE are stored as Base64 so that arbitrary bytes fit into
                // text entries.
                ConfigDocument document = new ConfigDocument(); ConfigSection section = new ConfigSection(StringLookup.Lookup.GRQrwiNjOr(-128403214 ^ -128386918)); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(-1960552054 ^ -1960568558), Convert.ToBase64String(data), ""); section.rrsQ2qjQMR(StringLookup.Lookup.GRQrwiNjOr(-1651111760 ^ -1651095546), Convert.ToBase64String(DlhsNg2QxE), ""); document.rUtbC5pJqW().FbrQRsH2KU(section);
                MemoryStream stream = new MemoryStream(); StreamWriter writer = new StreamWriter(stream); document.EVBwHfvfT3(writer); return new CryptoHelper().EncryptStreamSelectedKeys(stream, false);
            }
            public void SaveComposed(string path)
            {
                // Unlike SaveWrapped, this writes a single encrypted layer of the composed
                // document.
                byte[] data = SerializeComposed(); FileStream file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                file.Write(data, 0, data.Length); file.Close();
            }
            public string MakeRelativePath(string basePath, string path)
            {
                // Both sides are uppercased, so case is ignored, and the test passes if the base
                // directory text appears anywhere in the path's directory. For example, with
                // basePath C:\Lic\a.lic and path C:\Lic\sub\x.dat, the base directory C:\Lic is 6
                // characters long, so Substring(6) gives \sub\x.dat and the trim gives sub\x.dat.
                // Any exception, such as one from a null argument, returns path unchanged.
                try { if ((Path.GetDirectoryName(path.Replace(StringLookup.Lookup.GRQrwiNjOr(unchecked(1105886790 - -487979594) ^ 1593849932), "").Replace(StringLookup.Lookup.GRQrwiNjOr(-2064194860 ^ -2064211402), "")).ToUpper() + StringLookup.Lookup.GRQrwiNjOr(28909154 >> 2 ^ 7226914)).IndexOf((Path.GetDirectoryName(basePath) + StringLookup.Lookup.GRQrwiNjOr(-1077851553 >> 3 ^ -134731535)).ToUpper()) >= 0) return path.Substring(Path.GetDirectoryName(basePath).Length).Trim(new char[] { '\\' }); return path; } catch { return path; }
            }
            public string MakeAbsolutePath(string basePath, string path)
            {
                // A value that starts with '<' is returned as is, unless it equals one looked-up
                // value. A null path skips that check, throws in Replace, and the catch returns
                // null. A path that is not rooted is appended to the base directory with a
                // looked-up separator text.
                try { if (path != null && path.Length > 0 && path[0] == '<' && path != StringLookup.Lookup.GRQrwiNjOr(1868307775 ^ 1868324311)) return path; if (!Path.IsPathRooted(path.Replace(StringLookup.Lookup.GRQrwiNjOr(-52950476 ^ -52933912), "").Replace(StringLookup.Lookup.GRQrwiNjOr(340552801 ^ 340536451), ""))) return Path.GetDirectoryName(basePath) + StringLookup.Lookup.GRQrwiNjOr(1261230826 ^ 1261230928) + path; return path; } catch { return path; }
            }
            public void SaveWithRelativePaths(string path, bool encrypted)
            {
                // The six originals are copied first so they can be restored afterwards.
                // SerialNumber is trimmed before it is copied, so the trimmed value is the one
                // restored. CustomerName, CompanyName and ContactEmail are trimmed only for the
                // test and conversion, so their restored values keep any whitespace. When not
                // encrypted, the composed document is written through yy1wpONCh5(path).
                string licenseId = LicenseId; string productName = ProductName; string customerName = CustomerName; string companyName = CompanyName; string contactEmail = ContactEmail; SerialNumber = SerialNumber.Trim(); string serialNumber = SerialNumber; if (LicenseId.Length > 0) LicenseId = MakeRelativePath(path, LicenseId); if (ProductName.Length > 0) ProductName = MakeRelativePath(path, ProductName); if (CustomerName.Trim().Length > 0) CustomerName = MakeRelativePath(path, CustomerName.Trim()); if (CompanyName.Trim().Length > 0) CompanyName = MakeRelativePath(path, CompanyName.Trim()); if (SerialNumber.Length > 0) SerialNumber = MakeRelativePath(path, SerialNumber); if (ContactEmail.Trim().Length > 0) ContactEmail = MakeRelativePath(path, ContactEmail.Trim()); if (!encrypted) Compose(false, false).yy1wpONCh5(path); else {
                    byte[] data = SerializeComposed(); FileStream file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                    file.Write(data, 0, data.Length); file.Close();
                }
                // The restore is not inside a finally block, so if writing throws, the properties
                // keep their relative values.
                LicenseId = licenseId; ProductName = productName; ContactEmail = contactEmail; SerialNumber = serialNumber; CustomerName = customerName; CompanyName = companyName;
            }
        }
    }
}
