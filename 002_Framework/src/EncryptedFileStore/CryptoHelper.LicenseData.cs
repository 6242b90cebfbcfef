using Licensing;
using StringLookup;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace EncryptedFileStore
{
	// The license's fields and the sectioned key=value document it is written as.
	internal sealed partial class CryptoHelper
	{
		internal sealed partial class LicenseData
		{
			public bool IsLicensed;

			public DateTime ExpiryDate;

			public int G5SBX2Anlu;

			public bool IsActivated;

			public bool AllowOffline;

			public bool ShowReminder;

			public bool AutoRenew;

			public bool IsEnterprise;

			public LicenseLimit Kind;

			public int SeatCount;

			public int COKB4VU8ug;

			public byte[] KeyData = new byte[0];

			public bool UsesDefaultKey;

			public bool IsTrusted;

			public int MaxUsers;

			public int MaxDevices;

			public CryptoHelper.ConfigDocument Document = new CryptoHelper.ConfigDocument();

			public string Notes = "";

			public Hashtable Properties = new Hashtable();

			public byte[] DlhsNg2QxE = new byte[0];

			public string LicenseId = "";

			public string ProductName = "";

			public string CustomerName = "";

			public string CompanyName = "";

			public string ContactEmail = "";

			public string SerialNumber = "";

			// The six strings; full adds what BuildDocument holds, partial keeps only the identifying ones.
			public CryptoHelper.ConfigDocument Compose(bool full, bool partial)
			{
				// With full set, the Identity section is appended after the sections BuildDocument
				// yields; otherwise it is the document's only section.
				CryptoHelper.ConfigDocument document = full ? this.BuildDocument() : new CryptoHelper.ConfigDocument();
				CryptoHelper.ConfigSection section = new CryptoHelper.ConfigSection("Identity");
				section.rrsQ2qjQMR("LicenseId", this.LicenseId, "");
				// LicenseId always comes first and SerialNumber last, whatever partial is; partial
				// only leaves out the four names in between.
				if (!partial)
				{
					section.rrsQ2qjQMR("ProductName", this.ProductName, "");
					section.rrsQ2qjQMR("CustomerName", this.CustomerName, "");
					section.rrsQ2qjQMR("CompanyName", this.CompanyName, "");
					section.rrsQ2qjQMR("ContactEmail", this.ContactEmail, "");
				}
				section.rrsQ2qjQMR("SerialNumber", this.SerialNumber, "");
				document.rUtbC5pJqW().FbrQRsH2KU(section);
				return document;
			}

			public static byte[] Protect(string text)
			{
				// This creates the shared cipher that MYHwfeDmi1 needs; calling it again reuses
				// that cipher. The text is encrypted as UTF-16.
				CryptoHelper.O1mwIOwJ15QCX0kJ3O4.y9AwKbWZbQ();
				return CryptoHelper.O1mwIOwJ15QCX0kJ3O4.MYHwfeDmi1(text);
			}
		}

		internal sealed class ConfigSection
		{
			public readonly string Name;

			public readonly List<string[]> Entries = new List<string[]>();

			public ConfigSection(string name)
			{
				this.Name = name;
			}

			public void rrsQ2qjQMR(string key, string value, string comment)
			{
				// Entries keep insertion order and duplicates. The comment must not be null, since
				// EVBwHfvfT3 reads its Length; "" means no comment.
				this.Entries.Add(new string[] { key, value, comment });
			}
		}

		internal sealed class ConfigSections : List<CryptoHelper.ConfigSection>
		{
			public void FbrQRsH2KU(CryptoHelper.ConfigSection section)
			{
				base.Add(section);
			}
		}

		// "[section]" lines, then "key=value" lines, each with " ;comment" when there is one.
		internal sealed class ConfigDocument
		{
			private readonly CryptoHelper.ConfigSections sections = new CryptoHelper.ConfigSections();

			public CryptoHelper.ConfigSections rUtbC5pJqW()
			{
				return this.sections;
			}

			public void EVBwHfvfT3(StreamWriter writer)
			{
				foreach (CryptoHelper.ConfigSection section in this.sections)
				{
					writer.WriteLine("[" + section.Name + "]");
					foreach (string[] entry in section.Entries)
					{
						// For example, ("LicenseId", "A1", "") is written as "LicenseId=A1", and
						// with comment "x" as "LicenseId=A1 ;x". Values are written verbatim.
						writer.WriteLine(entry[0] + "=" + entry[1] + (entry[2].Length > 0 ? " ;" + entry[2] : ""));
					}
				}
				// The writer is flushed but not closed, so the caller's underlying stream stays
				// open and holds the full text.
				writer.Flush();
			}

			public void yy1wpONCh5(string path)
			{
				// StreamWriter(path) creates or truncates the file and writes UTF-8; disposing it
				// closes the file.
				using (StreamWriter writer = new StreamWriter(path))
				{
					this.EVBwHfvfT3(writer);
				}
			}
		}
	}
}
