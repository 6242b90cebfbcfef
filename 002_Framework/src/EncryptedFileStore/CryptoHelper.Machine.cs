using StringLookup;
using System;
using System.IO;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace EncryptedFileStore
{
	// The machine facts that the hardware-ID labels are made of.
	internal sealed partial class CryptoHelper
	{
		internal static string GetValueA()
		{
			return Environment.MachineName;
		}

		internal static string GetValueB()
		{
			return Environment.UserName;
		}

		internal static string GetValueC()
		{
			return CryptoHelper.GetValueJ();
		}

		internal static string GetValueD()
		{
			return CryptoHelper.GetValueI();
		}

		internal static string GetValueE()
		{
			return Environment.UserDomainName;
		}

		internal static string GetValueF()
		{
			return CryptoHelper.PuNQDhabcKRkMJnsq8Y.bR9aMX7uQb();
		}

		/// <summary>
		/// Total size in bytes of the drive that holds the user profile, as a decimal string. Any
		/// failure gives "" instead of an exception, so callers always get a string.
		/// </summary>
		internal static string GetValueG()
		{
			try
			{
				return new DriveInfo(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile))).TotalSize.ToString();
			}
			catch
			{
				return "";
			}
		}

		internal static string GetValueH()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
		}

		internal static string GetValueI()
		{
			return Environment.ProcessorCount.ToString();
		}

		internal static string GetValueJ()
		{
			return Environment.OSVersion.VersionString;
		}

		internal static string GetValueK()
		{
			return Environment.SystemPageSize.ToString();
		}

		/// <summary>
		/// Serial number, trimmed, of the first Win32_DiskDrive entry that has a SerialNumber and
		/// whose MediaType is absent or not "Removable Media". Returns "" when the WMI query throws
		/// or no drive qualifies.
		/// </summary>
		internal static string GetValueL()
		{
			try
			{
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementObjectSearcher(Lookup.GRQrwiNjOr(4192)).Get().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ManagementBaseObject disk = enumerator.Current;
						if (disk[Lookup.GRQrwiNjOr(4308)] != null && (disk[Lookup.GRQrwiNjOr(4096)] == null || disk[Lookup.GRQrwiNjOr(4096)].ToString() != Lookup.GRQrwiNjOr(4274)))
						{
							return disk[Lookup.GRQrwiNjOr(4308)].ToString().Trim();
						}
					}
				}
			}
			catch
			{
			}
			return "";
		}

		internal static string JbHEepFGIs()
		{
			return CryptoHelper.GetValueA();
		}

		internal static string P5pEwmtKy8()
		{
			return CryptoHelper.GetValueG();
		}

		internal static string QddErUC59s()
		{
			return CryptoHelper.GetValueI();
		}

		internal static string PkMNu9fL9q()
		{
			return CryptoHelper.GetValueJ();
		}

		internal static string YZDNnn1JR9()
		{
			return CryptoHelper.GetValueK();
		}

		/// <summary>
		/// Hashes the UTF-16 little-endian bytes of the text, so the 32-byte result differs from a
		/// UTF-8 hash of the same string.
		/// </summary>
		public static byte[] ComputeSha256Bytes(string text)
		{
			using (SHA256 algorithm = SHA256.Create())
			{
				return algorithm.ComputeHash(Encoding.Unicode.GetBytes(text));
			}
		}

		internal static class PuNQDhabcKRkMJnsq8Y
		{
			// The MAC address of the first operational non-loopback interface, 12 upper-case hex digits; "" when none.
			public static string bR9aMX7uQb()
			{
				foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
				{
					// A 6-byte MAC prints as 12 hex digits with no separators. The length check
					// drops interfaces with empty or longer addresses.
					string address = adapter.GetPhysicalAddress().ToString().ToUpper();
					if (adapter.OperationalStatus == OperationalStatus.Up && adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback && address.Length == 12)
					{
						return address;
					}
				}
				return "";
			}
		}
	}
}
