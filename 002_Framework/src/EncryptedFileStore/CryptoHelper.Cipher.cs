using StringLookup;
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace EncryptedFileStore
{
	// The helper's cipher (AES), its keys, and the big integer under RsaCipher.
	internal sealed partial class CryptoHelper
	{
		// The helper's default key: the one that EncryptStreamSelectedKeys picks when the keyring's is not asked for.
		internal static readonly byte[] DefaultKey = new byte[] { 168, 124, 89, 56, 221, 136, 213, 198, 2, 8, 136, 55, 35, 23, 11, 139, 16, 218, 233, 103, 138, 31, 139, 97, 248, 140, 78, 6, 191, 52, 46, 89 };

		// AES with the key given; the IV is the key's MD5, so that the same text gives the same bytes.
		internal static Aes CreateCipher(byte[] key)
		{
			// Aes.IV accepts only a 16-byte array, so ComputeDigest must return exactly 16 bytes
			// here or the setter throws.
			Aes aes = Aes.Create();
			aes.Key = key;
			aes.IV = Lookup.ComputeDigest(key);
			return aes;
		}

		private static byte[] Encrypt(Aes aes, byte[] data)
		{
			// Aes.Create defaults to CBC with PKCS7 padding, so the output is the input length
			// rounded up to the next multiple of 16. For example, 20 bytes give 32, and 16 bytes
			// also give 32.
			using (ICryptoTransform transform = aes.CreateEncryptor())
			{
				return transform.TransformFinalBlock(data, 0, data.Length);
			}
		}

		public byte[] EncryptStreamSelectedKeys(MemoryStream stream, bool useKeyring)
		{
			// The keyring key arrives as a fresh copy. The Aes object is disposed once this one
			// buffer is encrypted.
			using (Aes aes = CryptoHelper.CreateCipher(useKeyring ? CryptoHelper.Keyring.cxsbxmDQd3() : CryptoHelper.DefaultKey))
			{
				return CryptoHelper.Encrypt(aes, stream.ToArray());
			}
		}

		public static string BuildLicenseText()
		{
			// EVBwHfvfT3 flushes the writer before returning; without that, ToArray would miss
			// buffered text. StreamWriter's default UTF-8 writes no BOM, so the UTF-8 decode gives
			// the text back unchanged.
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			new CryptoHelper.LicenseData().BuildDocument().EVBwHfvfT3(writer);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		internal static class Keyring
		{
			private static readonly byte[] key = new byte[] { 148, 174, 216, 21, 38, 190, 39, 17, 187, 35, 129, 40, 218, 114, 73, 65, 185, 86, 56, 251, 76, 250, 107, 3, 1, 48, 217, 241, 236, 209, 107, 179 };

			public static byte[] cxsbxmDQd3()
			{
				// A clone is handed out on every call, so a caller that alters or clears its array
				// never changes the stored key.
				return (byte[])CryptoHelper.Keyring.key.Clone();
			}
		}

		// Checks the keyring's key without holding it: its SHA-256.
		internal sealed class KeyVerifier
		{
			public byte[] cxsbxmDQd3()
			{
				using (SHA256 algorithm = SHA256.Create())
				{
					return algorithm.ComputeHash(CryptoHelper.Keyring.cxsbxmDQd3());
				}
			}
		}

		internal static class O1mwIOwJ15QCX0kJ3O4
		{
			private static Aes cipher;

			public static void y9AwKbWZbQ()
			{
				// MYHwfeDmi1 reads cipher without checking it, so this must run first. Once
				// created, the cipher is kept for the life of the process.
				if (CryptoHelper.O1mwIOwJ15QCX0kJ3O4.cipher == null)
				{
					CryptoHelper.O1mwIOwJ15QCX0kJ3O4.cipher = CryptoHelper.CreateCipher(CryptoHelper.Keyring.cxsbxmDQd3());
				}
			}

			public static byte[] MYHwfeDmi1(string text)
			{
				// UTF-16 uses two bytes per character: "abc" becomes 6 bytes and encrypts to 16.
				return CryptoHelper.Encrypt(CryptoHelper.O1mwIOwJ15QCX0kJ3O4.cipher, Encoding.Unicode.GetBytes(text));
			}
		}

		// An unsigned big integer read from and written to big-endian bytes.
		internal sealed class rtm4cdVpwRGBxm9RecO
		{
			private readonly BigInteger value;

			public rtm4cdVpwRGBxm9RecO(byte[] bigEndian)
			{
				// The extra top byte stays 0 so BigInteger always reads a non-negative value. For
				// example, {0x80} becomes {0x80, 0x00}, which is 128 and not -128.
				byte[] littleEndian = new byte[bigEndian.Length + 1];
				for (int i = 0; i < bigEndian.Length; i++)
				{
					littleEndian[i] = bigEndian[bigEndian.Length - 1 - i];
				}
				this.value = new BigInteger(littleEndian);
			}

			private rtm4cdVpwRGBxm9RecO(BigInteger value)
			{
				this.value = value;
			}

			public byte[] fR8Vb3WAo9()
			{
				// ToByteArray is little-endian and may carry a zero sign byte. Trailing zeros are
				// dropped but one byte is kept, so 0 gives {0} and 128 gives {0x80}. Leading zeros
				// of the original input are not restored here.
				byte[] littleEndian = this.value.ToByteArray();
				int length = littleEndian.Length;
				while (length > 1 && littleEndian[length - 1] == 0)
				{
					length--;
				}
				byte[] bigEndian = new byte[length];
				for (int i = 0; i < length; i++)
				{
					bigEndian[i] = littleEndian[length - 1 - i];
				}
				return bigEndian;
			}

			public CryptoHelper.rtm4cdVpwRGBxm9RecO hU0VU492Dp(CryptoHelper.rtm4cdVpwRGBxm9RecO exponent, CryptoHelper.rtm4cdVpwRGBxm9RecO modulus)
			{
				return new CryptoHelper.rtm4cdVpwRGBxm9RecO(BigInteger.ModPow(this.value, exponent.value, modulus.value));
			}

			public static bool operator >=(CryptoHelper.rtm4cdVpwRGBxm9RecO left, CryptoHelper.rtm4cdVpwRGBxm9RecO right)
			{
				return left.value >= right.value;
			}

			public static bool operator <=(CryptoHelper.rtm4cdVpwRGBxm9RecO left, CryptoHelper.rtm4cdVpwRGBxm9RecO right)
			{
				return left.value <= right.value;
			}
		}

		internal partial class LicenseKey
		{
			private static bool initialized;

			private static string expectedPrefix;

			private static string expectedChecksum;

			private static List<string> systemIds = new List<string>();

			private static List<string> componentIds = new List<string>();

			public static string CachedKey = "";
		}

		internal partial class RsaCipher
		{
			private static bool yioVcsLXsV(XmlTextReader reader, string name, string tag, ref CryptoHelper.rtm4cdVpwRGBxm9RecO field)
			{
				if (name != tag)
				{
					return false;
				}
				// The element text must be base64 of a big-endian number; FromBase64String throws
				// on anything else.
				field = new CryptoHelper.rtm4cdVpwRGBxm9RecO(Convert.FromBase64String(reader.ReadString()));
				return true;
			}

			private byte[] qR7Vfm146L(byte[] bytes, int size)
			{
				// Longer arrays are returned as they are. Shorter ones are left-padded with zeros,
				// so a 127-byte result becomes 128 bytes with a leading 0.
				if (bytes.Length >= size)
				{
					return bytes;
				}
				byte[] padded = new byte[size];
				Buffer.BlockCopy(bytes, 0, padded, size - bytes.Length, bytes.Length);
				return padded;
			}
		}
	}
}
