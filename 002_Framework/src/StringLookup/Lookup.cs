using System.Collections.Generic;
using System.Security.Cryptography;

namespace StringLookup
{
	// The string table of 002_Framework: each key is the byte offset of its string in the
	// original string heap (../shared/strings.tsv lists every key the code uses).
	internal static class Lookup
	{
		/// <summary>
		/// Keys must be unique. A duplicate makes this initializer throw while the type
		/// initializes, and every later use of Lookup then fails with TypeInitializationException.
		/// </summary>
		private static readonly Dictionary<int, string> table = new Dictionary<int, string>
		{
			{ 308, "\n" },
			{ 442, "\\" },
			{ 1466, "To be filled by O.E.M." },
			{ 1554, "progressBar1" },
			{ 1582, "$this.Icon" },
			{ 1606, "ProgressDlg" },
			{ 1632, "Loading..." },
			{ 1656, "panel1" },
			{ 1672, "label2" },
			{ 1688, "Message" },
			{ 1854, "Microsoft Sans Serif" },
			{ 1898, "label1" },
			{ 1914, "Information" },
			{ 1960, "button1" },
			{ 1978, "OK" },
			{ 1986, "MessageForm" },
			{ 3990, "-" },
			{ 3996, "X2" },
			{ 4004, "0000-" },
			{ 4096, "MediaType" },
			{ 4140, "InterfaceType" },
			{ 4170, "USB" },
			{ 4180, "1394" },
			{ 4192, "SELECT * FROM Win32_DiskDrive" },
			{ 4254, "DeviceID" },
			{ 4274, "Removable Media" },
			{ 4308, "SerialNumber" },
			{ 4336, "SELECT * FROM Win32_BaseBoard" },
			{ 4620, "Win32_NetworkAdapterConfiguration" },
			{ 4712, "MacAddress" },
			{ 4736, ":" },
			{ 4760, "D3" },
			{ 4768, "D4" },
			{ 4776, "D2" },
			{ 4838, "000000000000" },
			{ 4866, "0000-0000-0000-0000-0000" },
			{ 4918, "Modulus" },
			{ 4936, "Exponent" },
			{ 4956, "P" },
			{ 4962, "Q" },
			{ 4968, "DP" },
			{ 4976, "DQ" },
			{ 4984, "InverseQ" },
			{ 5004, "D" },
			{ 5010, "Data length must equal key size" },
			{ 5082, "Missing key" },
			{ 5108, "Value is out of range" },
			{ 5154, "Missing private key" },
			{ 5196, "RSA-PKCS1-KeyEx" },
			{ 5230, "http://www.w3.org/2000/09/xmldsig#rsa-sha1" },
			{ 5588, ";" },
			{ 13194, "Keyring" },
			{ 13358, "&" },
			{ 13364, "&amp;" },
			{ 13380, "&semi;" },
			{ 13396, " " },
			{ 13402, "Properties" },
			{ 14206, "IsActivated" },
			{ 14244, "AllowOffline" },
			{ 14282, "ShowReminder" },
			{ 14324, "AutoRenew" },
			{ 14362, "IsLicensed" },
			{ 14404, "ExpiryDate" },
			{ 14892, "MaxUsers" },
			{ 14940, "MaxDevices" },
			{ 15202, "RuntimeMinutes" },
			{ 15264, "UsesDefaultKey" },
			{ 15336, "IsTrusted" },
			{ 15416, "TrialDays" },
			{ 15466, "IsEnterprise" },
			{ 15520, "Kind" },
			{ 15570, "SeatCount" },
			{ 16320, "Notes" },
			{ 16364, "License" },
			{ 16400, "KeyData" },
			{ 16448, "Document" },
			{ 16488, "Wrapper" },
			{ 16536, "Data" },
			{ 16566, "Signature" },
			{ 16604, "<" },
			{ 16610, ">" },
			{ 16616, "<default>" },
		};

		/// <summary>
		/// Throws KeyNotFoundException for a key not in the table; there is no fallback string.
		/// </summary>
		public static string GetString(int key)
		{
			return Lookup.table[key];
		}

		public static string GRQrwiNjOr(int key)
		{
			return Lookup.GetString(key);
		}

		/// <summary>
		/// MD5 digest of the bytes, always 16 bytes long.
		/// </summary>
		public static byte[] ComputeDigest(byte[] data)
		{
			using (MD5 md = MD5.Create())
			{
				return md.ComputeHash(data);
			}
		}

		public static byte[] PKNnebfM2(byte[] data)
		{
			return Lookup.ComputeDigest(data);
		}
	}
}
