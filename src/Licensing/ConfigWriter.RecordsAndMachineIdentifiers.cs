using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;

namespace Licensing {
	using k;

	partial class ConfigWriter : System.ComponentModel.LicenseProvider
	{
		/// <summary>
		/// These strings are resolved once, when the type is first used. Encrypt writes the *Key
		/// values and Decrypt matches them with ==. Each key must therefore be unique and must not
		/// contain '|', or the pairs will not split back apart.
		/// </summary>
		internal class LicenseStorePaths
		{
			internal static string Path01 = Utilities.ayk(3004);
			internal static string Path02 = Utilities.ayk(3050);
			internal static string Path03 = Utilities.ayk(3066);
			internal static string Path04 = Utilities.ayk(3116);
			internal static string Path05 = Utilities.ayk(3156);
			internal static string Path06 = Utilities.ayk(3194);
			internal static string Path07 = Utilities.ayk(3226);
			internal static string Path08 = Utilities.ayk(3264);
			internal static string Path09 = Utilities.ayk(3306);
			internal static string Path10 = Utilities.ayk(3348);
			internal static string Path11 = Utilities.ayk(3386);
			internal static string Path12 = Utilities.ayk(3424);
			internal static string Path13 = Utilities.ayk(3470);
			internal static string DefaultRegion = Utilities.ayk(3504);
			internal static string Path14 = Utilities.ayk(3566);
			internal static string Path15 = Utilities.ayk(3598);
			internal static string Path16 = Utilities.ayk(3624);
			internal static string Path17 = Utilities.ayk(3654);
			internal static string Path18 = Utilities.ayk(3678);
			internal static string Path19 = Utilities.ayk(3716);
			internal static string Path20 = Utilities.ayk(3748);
			internal static string Path21 = Utilities.ayk(3790);
			internal static string Path22 = Utilities.ayk(3826);
			internal static string Path23 = Utilities.ayk(3864);
			internal static string Path24 = Utilities.ayk(3898);
			internal static string Path25 = Utilities.ayk(3934);
			internal static string RunCountKey = Utilities.ayk(3962);
			internal static string DayCountKey = Utilities.ayk(3968);
			internal static string VersionKey = Utilities.ayk(3974);
			internal static string FlagsKey = Utilities.ayk(3980);
			internal static string ChecksumKey = Utilities.ayk(3986);
			internal static string CreatedKey = Utilities.ayk(3992);
			internal static string LastRunKey = Utilities.ayk(3998);
			internal static string SerialKey = Utilities.ayk(4004);
			internal static string LastCheckKey = Utilities.ayk(4010);
			internal static string TrialKey = Utilities.ayk(4016);
			internal static string MachineKey = Utilities.ayk(4022);
			internal static string AccountKey = Utilities.ayk(4028);
			internal static string ReservedKey1 = Utilities.ayk(4034);
			internal static string ReservedKey2 = Utilities.ayk(4042);
		}
		/// <summary>
		/// This is the usage record that round-trips through Encrypt and Decrypt. Any field whose
		/// key is missing from the decrypted text keeps the default shown here.
		/// </summary>
		internal class LicenseData
		{
			internal DateTime Created = DateTime.Now;
			internal DateTime LastRun = DateTime.Now;
			internal DateTime LastCheck = new DateTime(1700, 1, 1);
			internal int RunCount = 0;
			internal int DayCount = 0;
			internal int Version = 1;
			internal UInt64 Checksum = 0;
			internal int Flags = 0;
			internal string Serial = "";
			internal bool Trial = true;
			internal string Machine = "";
			internal string Account = "";
			string buffer = "";

			/// <summary>
			/// Decoding and decryption sit outside the try below. Bad Base64, or a wrong key, IV or
			/// padding, throws to the caller instead of returning false.
			/// </summary>
			internal bool Decrypt(string text, byte[] key, byte[] iv)
			{
				byte[] encrypted = Convert.FromBase64String(text);

				SymmetricAlgorithm algorithm = Utilities.ayh();
				algorithm.Mode = CipherMode.CBC;
				ICryptoTransform decryptor = algorithm.CreateDecryptor(key, iv);
				MemoryStream output = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(output, decryptor, CryptoStreamMode.Write);
				cryptoStream.Write(encrypted, 0, encrypted.Length);
				cryptoStream.FlushFinalBlock();
				byte[] decrypted = output.ToArray();
				output.Close();
				cryptoStream.Close();
				text = Encoding.Unicode.GetString(decrypted, 0, decrypted.Length);
				try
				{
					// The text alternates key and value. An odd trailing part is ignored by the
					// Length/2 bound, and unknown keys are skipped.
					string[] parts = text.Split(new char[] { '|'});

					for (int index = 0; index < parts.Length/2; index ++)
					{
						if (parts[index * 2] == LicenseStorePaths.RunCountKey)
						RunCount = ParseInt(parts[index * 2 + 1]);
						else if (parts[index * 2] == LicenseStorePaths.DayCountKey)
						DayCount = ParseInt(parts[index * 2 + 1]);
						else if (parts[index * 2] == LicenseStorePaths.VersionKey)
						Version = ParseInt(parts[index * 2 + 1]);
						else if (parts[index * 2] == LicenseStorePaths.FlagsKey)
						Flags = ParseInt(parts[index * 2 + 1]);
						else if (parts[index * 2] == LicenseStorePaths.ChecksumKey)
						Checksum = ParseULong(parts[index * 2 + 1]);
						else if (parts[index * 2] == LicenseStorePaths.CreatedKey)
						Created = ParseDate(parts[index * 2 + 1]);
						else if (parts[index * 2] == LicenseStorePaths.LastRunKey)
						LastRun = ParseDate(parts[index * 2 + 1]);
						else if (parts[index * 2] == LicenseStorePaths.LastCheckKey)
						LastCheck = ParseDate(parts[index * 2 + 1]);
						else if (parts[index * 2] == LicenseStorePaths.TrialKey)
						Trial = ParseBool(parts[index * 2 + 1]);
						else if (parts[index * 2] == LicenseStorePaths.SerialKey)
						Serial = parts[index * 2 + 1];
						else if (parts[index * 2] == LicenseStorePaths.MachineKey)
						Machine = parts[index * 2 + 1];
						else if (parts[index * 2] == LicenseStorePaths.AccountKey)
						Account = parts[index * 2 + 1];
					}
				}
				catch
				{
					// Fields parsed before the failing value keep their new values, so the record
					// can be partly updated when this returns false.
					return false;
				}
				return true;
			}
			internal bool ParseBool(string value)
			{
				// Only an exact match with this token counts as true. Any other text reads as
				// false.
				if (value == Utilities.ayk(296))
				return true;
				return false;
			}
			internal int ParseInt(string value)
			{
				return Convert.ToInt32(value);
			}
			internal UInt64 ParseULong(string value)
			{
				return Convert.ToUInt64(value);
			}
			/// <summary>
			/// This expects fixed widths: year 4, month 2, day 2, then optionally hour 2 and minute
			/// 2. An 8-character value takes its hour and minute from the defaults below. A value
			/// longer than 8 but shorter than 12 makes Substring throw. Seconds are always 0.
			/// </summary>
			internal DateTime ParseDate(string value)
			{
				string year = value.Substring(0, 4);
				string month = value.Substring(4, 2);
				string day = value.Substring(6, 2);
				string hour = Utilities.ayk(4048);
				string minute = Utilities.ayk(296);
				if (value.Length > 8)
				{
					hour= value.Substring(8, 2);
					minute = value.Substring(10, 2);
				}
				// Only values ending in this marker are treated as UTC and shifted to local time.
				// AppendValue writes no marker, so dates written by Encrypt come back with
				// unspecified kind.
				bool isUtc = value.EndsWith(Utilities.ayk(4054));
				if (isUtc)
				return new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day), Convert.ToInt32(hour), Convert.ToInt32(minute), 0, System.DateTimeKind.Utc).ToLocalTime();
				else
				return new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day), Convert.ToInt32(hour), Convert.ToInt32(minute), 0);
			}
			/// <summary>
			/// The order of pairs does not matter to Decrypt, but both sides must use Unicode
			/// encoding, CBC and the same key and IV.
			/// </summary>
			internal string Encrypt(byte[] key, byte[] iv)
			{
				// Reset the buffer so that a second call does not append to the previous output.
				buffer = "";			
				AppendKey(LicenseStorePaths.RunCountKey);
				AppendValue(RunCount);
				AppendKey(LicenseStorePaths.DayCountKey);
				AppendValue(DayCount);
				AppendKey(LicenseStorePaths.VersionKey);
				AppendValue(Version);
				AppendKey(LicenseStorePaths.FlagsKey);
				AppendValue(Flags);
				AppendKey(LicenseStorePaths.ChecksumKey);
				AppendValue(Checksum);
				AppendKey(LicenseStorePaths.CreatedKey);
				AppendValue(Created);
				AppendKey(LicenseStorePaths.LastRunKey);
				AppendValue(LastRun);
				AppendKey(LicenseStorePaths.LastCheckKey);
				AppendValue(LastCheck);
				AppendKey(LicenseStorePaths.TrialKey);
				AppendValue(Trial);
				AppendKey(LicenseStorePaths.SerialKey);
				AppendValue(Serial);
				AppendKey(LicenseStorePaths.MachineKey);
				AppendValue(Machine);
				AppendKey(LicenseStorePaths.AccountKey);
				AppendValue(Account);

				// Serial, Machine and Account are written as they are. A '|' inside them would
				// shift every following pair on Decrypt.
				byte[] plain = Encoding.Unicode.GetBytes(buffer);
				SymmetricAlgorithm algorithm = Utilities.ayh();
				algorithm.Mode = CipherMode.CBC;
				ICryptoTransform encryptor = algorithm.CreateEncryptor(key, iv);
				MemoryStream output = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write);
				cryptoStream.Write(plain, 0, plain.Length);
				cryptoStream.FlushFinalBlock();
				byte[] encrypted = output.ToArray();
				output.Close();
				cryptoStream.Close();
				buffer = Convert.ToBase64String(encrypted);
				return buffer;
			}
			internal void AppendKey(string key)
			{
				// No separator goes before the first key. The result reads key, sep, value, sep,
				// key, and so on.
				if (buffer.Length > 0)
				buffer += Utilities.ayk(4064);
				buffer += key;
			}
			internal void AppendValue(object value)
			{
				// Decrypt splits on '|', so this separator has to be that character for the round
				// trip to work.
				buffer += Utilities.ayk(4064);
				// Only int, DateTime, UInt64, string and bool are accepted. Checksum must stay
				// UInt64 to reach its branch.
				if (value is int)
				buffer += ((int)value).ToString();
				else if (value is DateTime)
				buffer += ((DateTime)value).Year.ToString(Utilities.ayk(4070)) + ((DateTime)value).Month.ToString(Utilities.ayk(4078)) + ((DateTime)value).Day.ToString(Utilities.ayk(4078)) + ((DateTime)value).Hour.ToString(Utilities.ayk(4078)) + ((DateTime)value).Minute.ToString(Utilities.ayk(4078));
				else if (value is UInt64)
				buffer += ((UInt64)value).ToString();
				else if (value is String)
				buffer += value.ToString();
				else if (value is bool)
				{
					if ((bool)value)
					buffer += Utilities.ayk(296);
					else
					buffer += Utilities.ayk(4048);
				}
				else
				throw new Exception(Utilities.ayk(4086));
			}
		}
		internal partial class LicenseRecord
		{
			internal string Source = "";
			internal ArrayList Entries = new ArrayList();
			internal bool Enabled = true;
			internal bool Active = true;
			internal bool Locked;
			internal bool Expired;
			internal bool Valid;
			internal string Key = "";
			internal string KeyAlias = "";
			internal bool Permanent;
			internal bool Revoked;
			internal bool Available = true;
			internal bool Cached;
			internal bool Hidden;
			internal bool Verified = true;
			internal bool Ignored;
			internal bool Limited;
			internal bool Restricted;
			internal string Owner = "";
			internal bool Networked = true;
			internal bool Offline;
			internal bool Shared;
			internal string Tag = Utilities.ayk(4122);
			internal bool Paid;
			internal int Quota = 28;
			internal string Region = LicenseStorePaths.DefaultRegion;
			internal int Seats = 5;
			internal int Retries;
			internal bool Beta;
			internal bool Strict;
			internal int Days = 31;
			internal bool Unlimited;
			/// <summary>
			/// This is taken from the clock when the record is created, not when it is used.
			/// </summary>
			internal DateTime ExpiresOn = DateTime.Now.AddDays(1);
			internal bool Sealed;
			internal int Grace = 20;
			internal bool Reported;
			internal int Timeout = 10;
			internal bool Logged;
			internal int Interval = 60;
			internal bool Checked;
			internal int Limit = 1;
			internal bool Pending;
			internal bool Enforced = true;
			internal bool Exempt = true;
			internal bool Upgraded = true;
			internal bool ShowNotice = true;
			internal bool Prompted = true;
			internal bool Deferred = true;
			internal bool Archived = true;
			internal bool Migrated = true;
			internal bool Trusted = true;
			internal bool Sampled = true;
			internal bool Synced = true;
			internal bool Bound = true;
			internal bool Flagged;
			internal bool Notified = true;
			internal bool Alert = true;
			internal bool Reset = true;
			internal string Title = Utilities.ayk(4140);
			internal string Message = Utilities.ayk(4452);
			internal string Footer = Utilities.ayk(4674);
			internal string Caption = Utilities.ayk(5102);
			internal string Link = Utilities.ayk(5372);
			internal string Url = Utilities.ayk(5546);
			internal string Banner = Utilities.ayk(5880);
			internal string Signature = Utilities.ayk(5934);
			internal string Contact = Utilities.ayk(6096);
			internal string Notice = Utilities.ayk(6288);
			internal string Support = Utilities.ayk(6474);
			internal bool Verbose = true;
			internal int Attempts = 90;
			internal string Label = "";
			internal string Suffix = Utilities.ayk(6584);
			internal Hashtable Properties = new Hashtable();
			internal static CustomRsa Rsa;

			/// <summary>
			/// The layout is a 4-byte little-endian length, that many signature bytes, then the
			/// signed data to the end. A negative length or a short buffer throws, and the catch
			/// turns that into false.
			/// </summary>
			internal bool VerifySignature(byte[] content)
			{
				try
				{
					MemoryStream stream = new MemoryStream(content);
					System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
					stream.Position = 0;
					byte[] signature = reader.ReadBytes(reader.ReadInt32());
					// The data length is derived from the bytes actually read. For example, with
					// 300 bytes in total and a 256-byte signature, 40 data bytes remain.
					byte[] data = reader.ReadBytes((int)(stream.Length - 4 - signature.Length));
					reader.Close();
					if (bes(ber(Utilities.ayk(718), 2048), data, signature))
					return true;
					return false;
				}
				catch { return false; }
			}
			/// <summary>
			/// This reads one block with a one-byte length prefix, so a block holds 0 to 255 bytes.
			/// If source[offset] is 3, bytes offset+1 to offset+3 are copied and offset advances by
			/// 4.
			/// </summary>
			static byte[] ReadBlock(ref int offset, byte[] source)
			{
				byte[] block = new byte[(int)source[offset]];
				Array.Copy(source, offset + 1, block, 0, block.Length);
				offset = offset + 1 + block.Length;
				return block;
			}
		}
		// Each machine identifier is looked up once: the bool says it was tried, the string keeps
		// the result. bcd holds the short address hashes that IsKnownAdapter looks up.
		internal static string bbx;
		internal static string bbz;
		internal static string altLicenseeName;
		internal static string bce;
		internal static string bcg;
		internal static bool bby;
		internal static bool bca;
		internal static bool bcc;
		internal static bool bcf;
		internal static bool bch;
		internal static Hashtable bcd = new Hashtable();

		/// <summary>
		/// IP_ADAPTER_INFO up to the address; the fields after it are left out.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct BFOBv6LJMQrq0oH9cx
		{
			internal IntPtr Next;
			internal int ComboIndex;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			internal string AdapterName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
			internal string Description;
			internal uint df50wmniL8;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			internal byte[] Hbb0CVuWR9;
		}

		[DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo")]
		internal static extern int bfr(IntPtr buffer, ref long size);

		internal static ManagementObjectCollection GetWmiInstances(string className)
		{
			ManagementClass managementClass = new ManagementClass(className);
			ManagementObjectCollection instances = managementClass.GetInstances();
			return instances;
		}
		/// <summary>
		/// The property's text on the first instance of the class that has it, or "".
		/// </summary>
		internal static string bfi(string className, string property)
		{
			return bfj(GetWmiInstances(className), property);
		}

		internal static string bfj(ManagementObjectCollection instances, string property)
		{
			foreach (ManagementObject instance in instances)
			{
				if (instance[property] != null)
				return instance[property].ToString();
			}
			return "";
		}
		private static string GetHardwareSignature()
		{
			// The flag is set before the query runs, so a failure is not retried and "" is
			// returned for the rest of the process.
			if (!bby)
			{
				try
				{
					bby = true;
					ManagementObjectCollection instances = GetWmiInstances(Utilities.ayk(2458));
					bbx = bfj(instances, Utilities.ayk(1996)) + bfj(instances, Utilities.ayk(2482)) + bfj(instances, Utilities.ayk(2520)) + bfj(instances, Utilities.ayk(2546));
				}
				catch
				{
					bbx = "";
				}
			}
			return bbx;
		}
		private static string GetConfiguredMacAddress()
		{
			// This is cached the same way: it is attempted once, and "" is kept after a failure.
			if (!bca)
			{
				try
				{
					bca = true;
					bbz = bfi(Utilities.ayk(2564), Utilities.ayk(2024));
				}
				catch
				{
					bbz = "";
				}
			}
			return bbz;
		}
		private static string GetAdapterMacAddress()
		{
			// The result is cached after the first call, including an empty result.
			if (bcc)
			return altLicenseeName;
			bcc = true;
			altLicenseeName = "";
			try
			{
				ArrayList adapterIds = new ArrayList();
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(Utilities.ayk(2610));
				foreach (ManagementObject adapter in searcher.Get())
				{
					// Only adapters with an id and with the second property set to neither
					// excluded value are used.
					if (adapter[Utilities.ayk(2672)] != null &&
						adapter[Utilities.ayk(2692)] != null &&
						adapter[Utilities.ayk(2692)].ToString() != Utilities.ayk(2722) &&
						adapter[Utilities.ayk(2692)].ToString() != Utilities.ayk(2732)
					)
					adapterIds.Add(adapter[Utilities.ayk(2672)].ToString());
				}

				searcher = new ManagementObjectSearcher(Utilities.ayk(2744));
				ManagementObjectCollection configurations = searcher.Get();

				foreach (string adapterId in adapterIds)
				{
					foreach (ManagementObject configuration in configurations)
					{
						if (configuration[Utilities.ayk(2814)] != null)
						{
							string configurationId = configuration[Utilities.ayk(2814)].ToString();
							if (configurationId == adapterId && configuration[Utilities.ayk(2024)] != null)
							{
								object address = configuration[Utilities.ayk(2024)];
								// An empty address, or one starting with 0x1F, ends only the inner
								// loop. The search then continues with the next adapter id.
								if (address == null || address.ToString() == String.Empty || address.ToString()[0] == Convert.ToChar(0x1f))
								break;
								altLicenseeName = address.ToString().Trim();
								return altLicenseeName;
							}
						}
					}
				}		
			}
			catch
			{
				altLicenseeName = "";
			}
			return "";
		}
		internal static bool IsKnownAdapter(string hash)
		{
			if (bcd.Contains(hash))
			return true;
			return false;
		}
		/// <summary>
		/// This returns the first adapter address not marked virtual. While scanning, it records a
		/// short hash of every address for IsKnownAdapter.
		/// </summary>
		private static string GetPhysicalMacAddress()
		{
			if (bcf)
			return bce;
			bcf = true;
			bce = "";
			bool found = false;
			try
			{
				ArrayList adapterIds = new ArrayList();
				Dictionary<string, string> addresses = new Dictionary<string, string>();
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(Utilities.ayk(2610));
				Hashtable virtualAdapters = new Hashtable();
				foreach (ManagementObject adapter in searcher.Get())
				{
					if (adapter[Utilities.ayk(2672)] != null &&
						adapter[Utilities.ayk(2692)] != null &&
						adapter[Utilities.ayk(2692)].ToString() != Utilities.ayk(2722) &&
						adapter[Utilities.ayk(2692)].ToString() != Utilities.ayk(2732)
					)
					{
						bool physical = true;
						// An adapter is marked virtual by an exact value match or by either
						// substring in the upper-cased value.
						if (adapter[Utilities.ayk(2824)] != null && adapter[Utilities.ayk(2824)].ToString() == Utilities.ayk(2846))
						physical = false;
						if (physical && adapter[Utilities.ayk(2824)] != null && (adapter[Utilities.ayk(2824)].ToString().ToUpper().IndexOf(Utilities.ayk(2880)) >= 0 || adapter[Utilities.ayk(2824)].ToString().ToUpper().IndexOf(Utilities.ayk(2904)) >= 0))
						physical = false;

						adapterIds.Add(adapter[Utilities.ayk(2672)].ToString());

						if (adapter[Utilities.ayk(2024)] != null && adapter[Utilities.ayk(2024)].ToString().Trim().Length > 0)
						{
							addresses[adapter[Utilities.ayk(2672)].ToString()] = adapter[Utilities.ayk(2024)].ToString().Trim();
							if (!physical)
							virtualAdapters.Add(adapter[Utilities.ayk(2672)].ToString(), adapter[Utilities.ayk(2672)].ToString());
						}
					}
				}
				searcher = new ManagementObjectSearcher(Utilities.ayk(2744));
				ManagementObjectCollection configurations = searcher.Get();

				foreach (string adapterId in adapterIds)
				{
					foreach (ManagementObject configuration in configurations)
					{
						if (configuration[Utilities.ayk(2814)] != null)
						{
							string configurationId = configuration[Utilities.ayk(2814)].ToString();

							if (configurationId == adapterId && addresses.ContainsKey(configurationId))
							{
								byte[] digest = Utilities.ayi(Encoding.Unicode.GetBytes(addresses[configurationId]));
								// The hash uses only digest bytes 3 and 11, so different addresses
								// can share one.
								string hash = digest[3].ToString(Utilities.ayk(1578));
								hash = hash + digest[11].ToString(Utilities.ayk(1578));
								bcd.Add(hash, hash);
								if (!found && !virtualAdapters.ContainsKey(configurationId))
								{
									found = true;
									bce = addresses[configurationId];
								}
							}
						}
					}
				}
			}
			catch { }
			// An exception after the first match still returns that match, because found was
			// already set.
			if (found)
			return bce;
			return "";
		}
		private static string GetUserName()
		{
			// This is resolved once per process; later calls return the cached value.
			if (!bch)
			{
				bch = true;

				try
				{
					string userName  = string.Empty;
					ManagementClass managementClass = new ManagementClass(Utilities.ayk(2926));
					ManagementObjectCollection instances = managementClass.GetInstances();
					foreach (ManagementObject instance in instances)
					{
						try
						{
							if (userName == string.Empty && instance.Properties[Utilities.ayk(2960)] != null && instance.Properties[Utilities.ayk(2960)].Value != null)
							{
								userName = instance.Properties[Utilities.ayk(2960)].Value.ToString();
								// Names containing this marker are discarded, and the next
								// instance is tried.
								if (userName.Length > 0 && userName.IndexOf(Utilities.ayk(2986)) >= 0)
								userName = "";
								if (instance.Properties[Utilities.ayk(2692)] != null && instance.Properties[Utilities.ayk(2692)].Value != null)
								{
									if (instance.Properties[Utilities.ayk(2692)].Value.ToString() == Utilities.ayk(2722))
									userName = "";
									if (instance.Properties[Utilities.ayk(2692)].Value.ToString() == Utilities.ayk(2732))
									userName = "";
								}
								if (userName.Length == 0)
								userName = string.Empty;
								else break;
							}
						}
						catch { }
					}

					if (userName == string.Empty)
					userName = "";
					bcg = userName;
					if (bcg.Length > 0)
					{
						// Only the part after the last backslash is kept. "DOMAIN\name" becomes
						// "name".
						string[] parts = bcg.Split('\\');
						bcg = parts[parts.Length - 1];
					}
				}
				catch
				{
					bcg = "";
				}
			}
			return bcg;
		}

		internal static string GetAdaptersInfoAddress()
		{
			string address = string.Empty;
			try
			{
				long size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(BFOBv6LJMQrq0oH9cx));
				IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal((IntPtr)size);

				int result = bfr(buffer, ref size);
				// On 111, the buffer grows to the size bfr wrote back and the call is retried
				// once. A second 111 falls to the else branch and only frees the buffer.
				if (result == 111)
				{
					buffer = System.Runtime.InteropServices.Marshal.ReAllocHGlobal(buffer, (IntPtr)size);
					result = bfr(buffer, ref size);
				}

				if (result == 0)
				{
					IntPtr pointer = buffer;
					BFOBv6LJMQrq0oH9cx info = (BFOBv6LJMQrq0oH9cx)System.Runtime.InteropServices.Marshal.PtrToStructure(pointer, typeof(BFOBv6LJMQrq0oH9cx));
					// Only the first structure at the start of the buffer is read. Its first
					// df50wmniL8 bytes are formatted and joined.
					for (int index = 0; index < info.df50wmniL8; index ++)
					{
		                address = address  +  info.Hbb0CVuWR9[index].ToString(Utilities.ayk(1578));
					}
					System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
				}
				else
				System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
			}
			catch { }
			if (address == string.Empty)
			address = "";
			return address;
		}
		internal static bool IsSupported()
		{
			return true;
		}
		internal static bool IsBlocked()
		{
			return false;
		}
		internal static bool IsRegistered()
		{
			return true;
		}
		internal static bool IsSuspended()
		{
			return false;
		}
		internal static bool IsAllowed()
		{
			return true;
		}
		internal static bool IsDenied()
		{
			return false;
		}
		private uint rngMaskBit = 1;
	}
}
