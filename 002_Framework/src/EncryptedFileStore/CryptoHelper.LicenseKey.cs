/*
 * Builds a machine-bound license key and checks keys against identifiers gathered from the running
 * machine, and supplies an RSA class that does its own key handling and signature checks.
 * InitializeIdentifiers fills the shared prefix, checksum and identifier lists once, and
 * IsValidKey and GenerateKey depend on them. Each identifier is made the same way: hash a string
 * with Lookup.PKNnebfM2, take bytes 3 and 11, format both and uppercase. RsaCipher keeps its key
 * parts as rtm4cdVpwRGBxm9RecO values, loaded by FromXmlString or ImportParameters, and every
 * public operation requires blocks of exactly keySizeBytes.
 */
using StringLookup;
using System;
using System.Drawing;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace EncryptedFileStore
{
	internal sealed partial class CryptoHelper
	{
		internal partial class LicenseKey
		{
			/// <summary>
			/// Private, so LicenseKey is used only through its static members.
			/// </summary>
			private LicenseKey()
			{
			}

			/// <summary>
			/// Each channel is formatted with a format string from the lookup. DecodeColor reads
			/// fixed three-character fields, so a round trip works only when each channel comes out
			/// three characters long.
			/// </summary>
			public static string EncodeColor(Color color)
			{
				return color.R.ToString(Lookup.GRQrwiNjOr(-542611918 ^ -542608214)) + color.G.ToString(Lookup.GRQrwiNjOr(1819454609 ^ 1819459081)) + color.B.ToString(Lookup.GRQrwiNjOr(1307195852 >> 3 ^ 163403169));
			}

			/// <summary>
			/// Reads R, G and B from offsets 0, 3 and 6, so "255000128" gives (255, 0, 128) with
			/// full alpha. Text shorter than nine characters makes Substring throw, and a field
			/// above 255 makes Convert.ToByte throw.
			/// </summary>
			public static Color DecodeColor(string text)
			{
				return Color.FromArgb(Convert.ToByte(text.Substring(0, 3)), Convert.ToByte(text.Substring(3, 3)), Convert.ToByte(text.Substring(6, 3)));
			}

			public static void PaintIcon(Icon icon, Graphics graphics)
			{
				graphics.DrawIcon(icon, 0, 0);
			}

			/// <summary>
			/// The cleaned key is split into four four-character slices: 0–3 must equal
			/// expectedPrefix, 4–7 must be in systemIds, 8–11 must equal expectedChecksum, and
			/// 12–15 must be in componentIds. Each flag turns its check on, and a false flag skips
			/// that check. Characters past the sixteenth are ignored. With every flag false, any
			/// key of 16 or more characters passes.
			/// </summary>
			internal static bool IsValidKey(string key, bool checkPrefix, bool checkSystem, bool checkChecksum, bool checkComponents)
			{
				if (key == null)
				{
					return false;
				}
				// Uppercasing and removing the separator string first lets a key be typed in any
				// case and with or without its group separators.
				string text = key.ToUpper().Replace(Lookup.GRQrwiNjOr(-1439651340 ^ -1439652254), "").Trim();
				if (text.Length < 16)
				{
					return false;
				}
				// The identifiers are filled at most once, so this costs little after the first
				// call.
				LicenseKey.InitializeIdentifiers();
				return (!checkPrefix || text.Substring(0, 4) == LicenseKey.expectedPrefix) && (!checkSystem || LicenseKey.systemIds.Contains(text.Substring(4, 4))) && (!checkChecksum || text.Substring(8, 4) == LicenseKey.expectedChecksum) && (!checkComponents || LicenseKey.componentIds.Contains(text.Substring(12, 4)));
			}

			public static void InitializeIdentifiers()
			{
				// The flag is set before any probe runs, so a probe that throws leaves the lists
				// only partly filled, and later calls never try again.
				if (LicenseKey.initialized)
				{
					return;
				}
				LicenseKey.initialized = true;
				// The expected prefix is bytes 3 and 11 of the hash of JbHEepFGIs's string, and
				// the expected checksum below is built the same way from P5pEwmtKy8.
				byte[] prefixHash = Lookup.PKNnebfM2(Encoding.Unicode.GetBytes(CryptoHelper.JbHEepFGIs()));
				LicenseKey.expectedPrefix = prefixHash[3].ToString(Lookup.GRQrwiNjOr(1819454609 ^ 1819452173));
				LicenseKey.expectedPrefix += prefixHash[11].ToString(Lookup.GRQrwiNjOr(398494909 ^ 1191119190 ^ 1363118711));
				LicenseKey.expectedPrefix = LicenseKey.expectedPrefix.ToUpper();
				byte[] checksumHash = Lookup.PKNnebfM2(Encoding.Unicode.GetBytes(CryptoHelper.P5pEwmtKy8()));
				LicenseKey.expectedChecksum = checksumHash[3].ToString(Lookup.GRQrwiNjOr(unchecked(-(780693871)) ^ -780697331));
				LicenseKey.expectedChecksum += checksumHash[11].ToString(Lookup.GRQrwiNjOr(unchecked(1966687305 + -1357868967) ^ 608820030));
				LicenseKey.expectedChecksum = LicenseKey.expectedChecksum.ToUpper();
				try
				{
					string address = CryptoHelper.PuNQDhabcKRkMJnsq8Y.bR9aMX7uQb();
					// Only a 12-character address that differs from the excluded lookup value adds
					// an identifier. A null address or any other length is skipped.
					if (address != null && address.Length == 12 && address != Lookup.GRQrwiNjOr(-1409458093 ^ -1409453387))
					{
						byte[] addressHash = Lookup.PKNnebfM2(Encoding.Unicode.GetBytes(address));
						string item = addressHash[3].ToString(Lookup.GRQrwiNjOr(-1992266113 ^ -1992269341));
						item += addressHash[11].ToString(Lookup.GRQrwiNjOr(1261230826 ^ 1261229430));
						item = item.ToUpper();
						// The Contains check keeps systemIds free of duplicates, so two sources
						// that hash to the same identifier add one entry.
						if (!LicenseKey.systemIds.Contains(item))
						{
							LicenseKey.systemIds.Add(item);
						}
					}
				}
				catch
				{
				}
				try
				{
					// Each management instance is handled in its own try, so one instance that
					// throws skips only itself. The outer try covers a failure to start the query,
					// and either way the other probes still run.
					using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementClass(Lookup.GRQrwiNjOr(unchecked(-478577749 + 1416105529) ^ 937532392)).GetInstances().GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							ManagementObject managementObject = (ManagementObject)enumerator.Current;
							try
							{
								if (managementObject[Lookup.GRQrwiNjOr(-914629425 ^ -48450989 ^ 879197428)] != null)
								{
									// The separator is removed before the 12-character length
									// check, so a value written with separators can still pass it.
									string adapterAddress = managementObject[Lookup.GRQrwiNjOr(unchecked(1966687305 + -1357868967) ^ 608814794)].ToString().ToUpper().Replace(Lookup.GRQrwiNjOr(1496965930 ^ 1496969642), "");
									if (adapterAddress.Length == 12 && adapterAddress != Lookup.GRQrwiNjOr(-544796747 ^ -544793261))
									{
										byte[] adapterHash = Lookup.PKNnebfM2(Encoding.Unicode.GetBytes(adapterAddress));
										string adapterId = adapterHash[3].ToString(Lookup.GRQrwiNjOr(-772229589 ^ -1151450033 ^ 1789328888));
										adapterId += adapterHash[11].ToString(Lookup.GRQrwiNjOr(-490023874 ^ -490021982));
										adapterId = adapterId.ToUpper();
										if (!LicenseKey.systemIds.Contains(adapterId))
										{
											LicenseKey.systemIds.Add(adapterId);
										}
									}
								}
							}
							catch
							{
							}
						}
					}
				}
				catch
				{
				}
				try
				{
					// The three CryptoHelper strings are hashed into component identifiers first.
					// If any of them throws, the outer catch also skips both management searches
					// below.
					byte[] firstHash = Lookup.PKNnebfM2(Encoding.Unicode.GetBytes(CryptoHelper.QddErUC59s()));
					string firstId = firstHash[3].ToString(Lookup.GRQrwiNjOr(unchecked(1394088285 - -65531566) ^ 1459619735));
					firstId += firstHash[11].ToString(Lookup.GRQrwiNjOr(unchecked(1059728587 - 2016295276) ^ -956564285));
					firstId = firstId.ToUpper();
					if (!LicenseKey.componentIds.Contains(firstId))
					{
						LicenseKey.componentIds.Add(firstId);
					}
					byte[] secondHash = Lookup.PKNnebfM2(Encoding.Unicode.GetBytes(CryptoHelper.PkMNu9fL9q()));
					string secondId = secondHash[3].ToString(Lookup.GRQrwiNjOr(1261230826 ^ 1261229430));
					secondId += secondHash[11].ToString(Lookup.GRQrwiNjOr(722656458 ^ 722654038));
					secondId = secondId.ToUpper();
					if (!LicenseKey.componentIds.Contains(secondId))
					{
						LicenseKey.componentIds.Add(secondId);
					}
					byte[] thirdHash = Lookup.PKNnebfM2(Encoding.Unicode.GetBytes(CryptoHelper.YZDNnn1JR9()));
					string thirdId = thirdHash[3].ToString(Lookup.GRQrwiNjOr(-524955123 ^ -524952175));
					thirdId += thirdHash[11].ToString(Lookup.GRQrwiNjOr(190622909 ^ 190620449));
					thirdId = thirdId.ToUpper();
					if (!LicenseKey.componentIds.Contains(thirdId))
					{
						LicenseKey.componentIds.Add(thirdId);
					}
					using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementObjectSearcher(Lookup.GRQrwiNjOr(1951886063 ^ 1951890063)).Get().GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							ManagementObject managementObject = (ManagementObject)enumerator.Current;
							// An instance counts only when both properties exist and neither
							// equals its excluded lookup value. One more property equal to its
							// lookup value then sets include to false.
							if (managementObject[Lookup.GRQrwiNjOr(-(-1670860538) ^ 1670864484)] != null && managementObject[Lookup.GRQrwiNjOr(-865450910 ^ -865446834)] != null && managementObject[Lookup.GRQrwiNjOr(unchecked(1772608303 + 1811287140) ^ -711067713)].ToString() != Lookup.GRQrwiNjOr(1949097003 ^ 1949092961) && managementObject[Lookup.GRQrwiNjOr(-207262970 ^ -207258838)].ToString() != Lookup.GRQrwiNjOr(1105886790 - -487979594 ^ 1593862340))
							{
								bool include = true;
								if (managementObject[Lookup.GRQrwiNjOr(26381335 << 3 ^ 211054776)] != null && managementObject[Lookup.GRQrwiNjOr(unchecked(1161040609 + -424867169) ^ 736169344)].ToString() == Lookup.GRQrwiNjOr(1028928010 ^ 1028924088))
								{
									include = false;
								}
								if (include && managementObject[Lookup.GRQrwiNjOr(unchecked(-(780693871)) ^ -780689851)] != null)
								{
									object value = managementObject[Lookup.GRQrwiNjOr(~-1628330932 ^ 1628326759)];
									// A value that is blank or starts with the control character
									// U+001F is skipped, so it never becomes an identifier.
									if (value != null && !(value.ToString().Trim() == string.Empty) && value.ToString()[0] != Convert.ToChar(31))
									{
										string serial = value.ToString().Trim();
										if (serial.Length > 0)
										{
											byte[] serialHash = Lookup.PKNnebfM2(Encoding.Unicode.GetBytes(serial));
											serial = serialHash[3].ToString(Lookup.GRQrwiNjOr(-1397782288 >> 2 ^ -349442656));
											serial += serialHash[11].ToString(Lookup.GRQrwiNjOr(-490023874 ^ -490021982));
											serial = serial.ToUpper();
											if (!LicenseKey.componentIds.Contains(serial))
											{
												LicenseKey.componentIds.Add(serial);
											}
										}
									}
								}
							}
						}
					}
					using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementObjectSearcher(Lookup.GRQrwiNjOr(1798502525 ^ 1798498445)).Get().GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							ManagementObject managementObject = (ManagementObject)enumerator.Current;
							if (managementObject[Lookup.GRQrwiNjOr(-99335474 ^ -99331558)] != null)
							{
								object value = managementObject[Lookup.GRQrwiNjOr(170157201 ^ 170161221)];
								// Unlike the search above, this check does not trim before testing
								// for an empty value. The trim and the removal of the lookup
								// substring happen next, and the length check after them drops
								// values that end up empty.
								if (value != null && !(value.ToString() == string.Empty) && value.ToString()[0] != Convert.ToChar(31))
								{
									string serial = value.ToString().Trim().Replace(Lookup.GRQrwiNjOr(426525751 ^ 426525069), "");
									if (serial.Length > 0)
									{
										byte[] serialHash = Lookup.PKNnebfM2(Encoding.Unicode.GetBytes(serial));
										serial = serialHash[3].ToString(Lookup.GRQrwiNjOr(1949097003 ^ 1949094839));
										serial += serialHash[11].ToString(Lookup.GRQrwiNjOr(unchecked(1966687305 + -1357868967) ^ 608820030));
										serial = serial.ToUpper();
										if (!LicenseKey.componentIds.Contains(serial))
										{
											LicenseKey.componentIds.Add(serial);
										}
									}
								}
							}
						}
					}
				}
				catch
				{
				}
			}

			/// <summary>
			/// The key is built once and cached, and a failure still stores the fallback value, so
			/// later calls return whatever the first call produced.
			/// </summary>
			public static string GenerateKey()
			{
				if (LicenseKey.CachedKey.Length > 0)
				{
					return LicenseKey.CachedKey;
				}
				try
				{
					// The composed label is hashed by ComputeSha256Bytes and separately encoded by
					// MYHwfeDmi1, after y9AwKbWZbQ has been called on the same helper.
					string key = CryptoHelper.ComposeLabelOne(true, true, true, false);
					byte[] keyHash = CryptoHelper.ComputeSha256Bytes(key);
					CryptoHelper.O1mwIOwJ15QCX0kJ3O4.y9AwKbWZbQ();
					byte[] encoded = CryptoHelper.O1mwIOwJ15QCX0kJ3O4.MYHwfeDmi1(key);
					key = "";
					// The formatted encoded bytes come first and the formatted hash bytes follow.
					// Only the first 20 characters are kept, so the hash part adds characters only
					// when the encoded part is shorter than 20.
					for (int i = 0; i < encoded.Length; i++)
					{
						key += encoded[i].ToString(Lookup.GRQrwiNjOr(-1992266113 ^ -1992269341));
					}
					for (int j = 0; j < keyHash.Length; j++)
					{
						key += keyHash[j].ToString(Lookup.GRQrwiNjOr(63824315 ^ 63827495));
					}
					// Substring throws when fewer than 20 characters were produced, and the catch
					// then stores the fallback key.
					key = key.Substring(0, 20);
					// The 20 characters become five four-character groups joined by lookup
					// separators, which gives the grouped form that IsValidKey strips again.
					key = key.Substring(0, 4) + Lookup.GRQrwiNjOr(1047839499 ^ 1047841949) + key.Substring(4, 4) + Lookup.GRQrwiNjOr(-544796747 ^ -544800733) + key.Substring(8, 4) + Lookup.GRQrwiNjOr(-1651111760 ^ -1651112154) + key.Substring(12, 4) + Lookup.GRQrwiNjOr(206948320 ^ 206948470) + key.Substring(16, 4);
					LicenseKey.CachedKey = key;
				}
				catch
				{
					LicenseKey.CachedKey = Lookup.GRQrwiNjOr(-1165481384 >> 3 ^ -145680823);
				}
				return LicenseKey.CachedKey;
			}
		}

		internal partial class RsaCipher : RSA
		{
			/// <summary>
			/// 128 bytes means a 1024-bit modulus.
			/// </summary>
			public RsaCipher()
			{
				this.keySizeBytes = 128;
			}

			/// <summary>
			/// Integer division drops leftover bits, so both 1000 and 1001 bits give 125 bytes.
			/// </summary>
			public RsaCipher(int keySizeBits)
			{
				this.keySizeBytes = keySizeBits / 8;
			}

			public override void FromXmlString(string xml)
			{
				// DTD processing is prohibited, so a document carrying a DTD makes the reader
				// throw instead of processing it.
				XmlTextReader reader = new XmlTextReader(new StringReader(xml));
				reader.DtdProcessing = DtdProcessing.Prohibit;
				// All parts are cleared first, so any element missing from the XML leaves its
				// field null rather than keeping an earlier key's value.
				this.modulus = null;
				this.exponent = null;
				this.primeP = null;
				this.primeQ = null;
				this.exponentP = null;
				this.exponentQ = null;
				this.inverseQ = null;
				this.privateExponent = null;
				while (true)
				{
					switch (reader.MoveToContent())
					{
						case XmlNodeType.None:
							return;
						case XmlNodeType.Element:
						{
							string name = reader.Name;
							// yioVcsLXsV is tried with each known element name. When it reports a
							// match, its ref field has been set and the loop goes on with the next
							// node.
							if (yioVcsLXsV(reader, name, Lookup.GRQrwiNjOr(1819454609 ^ 1819459495), ref this.modulus))
							{
								continue;
							}
							if (yioVcsLXsV(reader, name, Lookup.GRQrwiNjOr(-524955123 ^ -524959419), ref this.exponent))
							{
								continue;
							}
							if (yioVcsLXsV(reader, name, Lookup.GRQrwiNjOr(728555133 ^ 728550689), ref this.primeP))
							{
								continue;
							}
							if (yioVcsLXsV(reader, name, Lookup.GRQrwiNjOr(unchecked(1105886790 - -487979594) ^ 1593863154), ref this.primeQ))
							{
								continue;
							}
							if (yioVcsLXsV(reader, name, Lookup.GRQrwiNjOr(-1409458093 ^ -1409453253), ref this.exponentP))
							{
								continue;
							}
							if (yioVcsLXsV(reader, name, Lookup.GRQrwiNjOr(443587000 ^ 443583176), ref this.exponentQ))
							{
								continue;
							}
							if (yioVcsLXsV(reader, name, Lookup.GRQrwiNjOr(477288490 ^ 477285202), ref this.inverseQ))
							{
								continue;
							}
							if (yioVcsLXsV(reader, name, Lookup.GRQrwiNjOr(623170482 ^ 1031144288 ^ 408077150), ref this.privateExponent))
							{
								continue;
							}
							// An element that matches no known name is read past with ReadString,
							// so extra elements do not stop parsing.
							reader.ReadString();
							continue;
						}
						case XmlNodeType.EndElement:
							reader.ReadEndElement();
							continue;
						default:
							// Any node other than an element, end element or end of input makes
							// the XML count as malformed.
							throw new ArgumentException();
					}
				}
			}

			public override void ImportParameters(RSAParameters parameters)
			{
				// Modulus and exponent are always wrapped. Each private part is wrapped only when
				// present, so a public-only import leaves those fields null.
				this.modulus = new CryptoHelper.rtm4cdVpwRGBxm9RecO(parameters.Modulus);
				this.exponent = new CryptoHelper.rtm4cdVpwRGBxm9RecO(parameters.Exponent);
				this.primeP = parameters.P != null ? new CryptoHelper.rtm4cdVpwRGBxm9RecO(parameters.P) : null;
				this.primeQ = parameters.Q != null ? new CryptoHelper.rtm4cdVpwRGBxm9RecO(parameters.Q) : null;
				this.exponentP = parameters.DP != null ? new CryptoHelper.rtm4cdVpwRGBxm9RecO(parameters.DP) : null;
				this.exponentQ = parameters.DQ != null ? new CryptoHelper.rtm4cdVpwRGBxm9RecO(parameters.DQ) : null;
				this.inverseQ = parameters.InverseQ != null ? new CryptoHelper.rtm4cdVpwRGBxm9RecO(parameters.InverseQ) : null;
				this.privateExponent = parameters.D != null ? new CryptoHelper.rtm4cdVpwRGBxm9RecO(parameters.D) : null;
			}

			/// <summary>
			/// Asking for private parameters on a key that has only public parts calls fR8Vb3WAo9
			/// on null fields, which throws.
			/// </summary>
			public override RSAParameters ExportParameters(bool includePrivateParameters)
			{
				RSAParameters parameters = default(RSAParameters);
				parameters.Modulus = this.modulus.fR8Vb3WAo9();
				parameters.Exponent = this.exponent.fR8Vb3WAo9();
				if (includePrivateParameters)
				{
					parameters.P = this.primeP.fR8Vb3WAo9();
					parameters.Q = this.primeQ.fR8Vb3WAo9();
					parameters.DP = this.exponentP.fR8Vb3WAo9();
					parameters.DQ = this.exponentQ.fR8Vb3WAo9();
					parameters.InverseQ = this.inverseQ.fR8Vb3WAo9();
					parameters.D = this.privateExponent.fR8Vb3WAo9();
				}
				return parameters;
			}

			public byte[] EncryptWithPublicKey(byte[] data)
			{
				// The input must be exactly one block long, and its value must be below the
				// modulus. Both failures throw ArgumentException.
				if (data.Length != this.keySizeBytes)
				{
					throw new ArgumentException(Lookup.GRQrwiNjOr(-1397782288 >> 2 ^ -349441618));
				}
				if (this.modulus == null)
				{
					throw new ArgumentException(Lookup.GRQrwiNjOr(1797759261 ^ -860954341 ^ -1484172324));
				}
				CryptoHelper.rtm4cdVpwRGBxm9RecO value = new CryptoHelper.rtm4cdVpwRGBxm9RecO(data);
				if (value >= this.modulus)
				{
					throw new ArgumentException(Lookup.GRQrwiNjOr(unchecked(-1860641427 + 1413190961) ^ -447454870));
				}
				// hU0VU492Dp combines the block with the exponent and modulus. The bytes from
				// fR8Vb3WAo9 then go with keySizeBytes to qR7Vfm146L, which makes the returned
				// block.
				byte[] result = value.hU0VU492Dp(this.exponent, this.modulus).fR8Vb3WAo9();
				return this.qR7Vfm146L(result, this.keySizeBytes);
			}

			/// <summary>
			/// Same checks and steps as EncryptWithPublicKey, but it requires and uses
			/// privateExponent instead of exponent.
			/// </summary>
			public byte[] DecryptWithPrivateKey(byte[] data)
			{
				if (data.Length != this.keySizeBytes)
				{
					throw new ArgumentException(Lookup.GRQrwiNjOr(-1151978319 ^ -1151981789));
				}
				if (this.privateExponent == null)
				{
					throw new ArgumentException(Lookup.GRQrwiNjOr(83533540 ^ 83528390));
				}
				CryptoHelper.rtm4cdVpwRGBxm9RecO value = new CryptoHelper.rtm4cdVpwRGBxm9RecO(data);
				if (value >= this.modulus)
				{
					throw new ArgumentException(Lookup.GRQrwiNjOr(-52950476 ^ -52946496));
				}
				byte[] result = value.hU0VU492Dp(this.privateExponent, this.modulus).fR8Vb3WAo9();
				return this.qR7Vfm146L(result, this.keySizeBytes);
			}

			/// <summary>
			/// The signature is opened with the public key, and the block must be 00 01, a run of
			/// FF bytes, 00, then 34 data bytes. With 128-byte keys, the 00 sits at index 93, the
			/// data starts at 94, and 128 − 94 = 34. A wrong length returns false, but a value at
			/// or above the modulus throws from EncryptWithPublicKey.
			/// </summary>
			public bool VerifySignature(byte[] hash, byte[] signature)
			{
				if (signature.Length != this.keySizeBytes)
				{
					return false;
				}
				byte[] block = this.EncryptWithPublicKey(signature);
				if (block[0] != 0 || block[1] != 1)
				{
					return false;
				}
				int length = block.Length;
				for (int i = 2; i < length - 1; i++)
				{
					byte b = block[i];
					if (b == 0)
					{
						i++;
						// 34 data bytes are the 18-byte signaturePrefix followed by 16 hash bytes.
						if (length - i != 34)
						{
							return false;
						}
						// The data byte at offset 13 must be 5. It is then set to 0 so the 18-byte
						// prefix comparison sees 0 there, which is the value signaturePrefix holds
						// at index 13.
						if (block[i + 13] != 5)
						{
							return false;
						}
						block[i + 13] = 0;
						// Only the first 16 bytes of hash are compared, so hash must hold at least
						// 16 bytes.
						return this.MatchBytes(block, i, RsaCipher.signaturePrefix, 0, 18) && this.MatchBytes(block, i + 18, hash, 0, 16);
					}
					// A byte that is neither FF nor 00 inside the padding ends the scan, and the
					// method returns false.
					if (b != byte.MaxValue)
					{
						break;
					}
				}
				return false;
			}

			public bool VerifyData(byte[] data, byte[] signature)
			{
				// The data is hashed with Lookup.PKNnebfM2, the same helper used for the license
				// identifiers.
				byte[] hash = Lookup.PKNnebfM2(data);
				return this.VerifySignature(hash, signature);
			}

			/// <summary>
			/// The base RSA entry points go straight to the fixed-size block operations, so their
			/// length and range checks apply here too.
			/// </summary>
			public override byte[] EncryptValue(byte[] rgb)
			{
				return this.EncryptWithPublicKey(rgb);
			}

			public override byte[] DecryptValue(byte[] rgb)
			{
				return this.DecryptWithPrivateKey(rgb);
			}

			public override string KeyExchangeAlgorithm
			{
				get
				{
					return Lookup.GRQrwiNjOr(~-1628330932 ^ 1628327935);
				}
			}

			public override string SignatureAlgorithm
			{
				get
				{
					return Lookup.GRQrwiNjOr(-1431999177 ^ -1431996071);
				}
			}

			/// <summary>
			/// The size is fixed when the object is made: reads return keySizeBytes × 8, and every
			/// assignment throws.
			/// </summary>
			public override int KeySize
			{
				get
				{
					return this.keySizeBytes * 8;
				}
				set
				{
					throw new ArgumentException();
				}
			}

			/// <summary>
			/// Disposing only drops the references to the key parts.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				this.modulus = null;
				this.exponent = null;
				this.primeP = null;
				this.primeQ = null;
				this.exponentP = null;
				this.exponentQ = null;
				this.inverseQ = null;
				this.privateExponent = null;
			}

			/// <summary>
			/// Compares count bytes from each offset and stops at the first mismatch. An offset
			/// range past either array throws IndexOutOfRangeException.
			/// </summary>
			private bool MatchBytes(byte[] source, int sourceOffset, byte[] expected, int expectedOffset, int count)
			{
				for (int i = 0; i < count; i++)
				{
					if (source[i + sourceOffset] != expected[i + expectedOffset])
					{
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// VerifySignature expects these 18 bytes right after the padding, with index 13
			/// compared as 0.
			/// </summary>
			private static byte[] signaturePrefix = new byte[] { 48, 32, 48, 12, 6, 8, 42, 134, 72, 134, 247, 13, 2, 0, 5, 0, 4, 16 };

			/// <summary>
			/// The exact length that every input block and signature must have, and the length of
			/// every output block.
			/// </summary>
			private int keySizeBytes;

			private CryptoHelper.rtm4cdVpwRGBxm9RecO modulus;

			private CryptoHelper.rtm4cdVpwRGBxm9RecO exponent;

			private CryptoHelper.rtm4cdVpwRGBxm9RecO primeP;

			private CryptoHelper.rtm4cdVpwRGBxm9RecO primeQ;

			private CryptoHelper.rtm4cdVpwRGBxm9RecO exponentP;

			private CryptoHelper.rtm4cdVpwRGBxm9RecO exponentQ;

			private CryptoHelper.rtm4cdVpwRGBxm9RecO inverseQ;

			private CryptoHelper.rtm4cdVpwRGBxm9RecO privateExponent;
		}
	}
}
