using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Licensing;
using Microsoft.Win32;
using Xunit;
using Paths = Licensing.ConfigWriter.LicenseStorePaths;

namespace App.Tests
{
	public class LicenseStoreTests
	{
		// A usage record as Decrypt reads it: the program's own keys and values joined by '|',
		// UTF-16, encrypted with AES-CBC under ConfigWriter's key and IV.
		private static string EncryptRecord(params string[] parts)
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform encryptor = aes.CreateEncryptor(ConfigWriter.CipherKey, ConfigWriter.CipherIV))
			{
				byte[] plain = Encoding.Unicode.GetBytes(string.Join("|", parts));
				// TransformFinalBlock adds PKCS7 padding, the Aes default, and Decrypt must remove
				// it.
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
			}
		}

		[Fact]
		public void EncryptedRecordDecryptsWithTheSameKey()
		{
			ConfigWriter.LicenseData data = new ConfigWriter.LicenseData();

			string encrypted = data.Encrypt(ConfigWriter.CipherKey, ConfigWriter.CipherIV);

			Assert.True(new ConfigWriter.LicenseData().Decrypt(encrypted, ConfigWriter.CipherKey, ConfigWriter.CipherIV));
		}

		[Fact]
		public void DecryptFillsTheFieldsOfTheProgramsKeys()
		{
			ConfigWriter.LicenseData data = new ConfigWriter.LicenseData();
			// "202601021530" is yyyyMMddHHmm, 2026-01-02 15:30. The trailing "unknown" key is
			// passed over, and Decrypt still returns true.
			string record = EncryptRecord(Paths.RunCountKey, "7", Paths.TrialKey, "0", Paths.SerialKey, "SN-1", Paths.LastRunKey, "202601021530", "unknown", "x");

			Assert.True(data.Decrypt(record, ConfigWriter.CipherKey, ConfigWriter.CipherIV));

			Assert.Equal(7, data.RunCount);
			Assert.False(data.Trial);
			Assert.Equal("SN-1", data.Serial);
			Assert.Equal(new DateTime(2026, 1, 2, 15, 30, 0), data.LastRun);
		}

		[Fact]
		public void DecryptReadsTrueOnlyForTheHiddenToken()
		{
			ConfigWriter.LicenseData data = new ConfigWriter.LicenseData();
			data.Trial = false;

			// The true token is a hidden string, so it is its own id here.
			Assert.True(data.Decrypt(EncryptRecord(Paths.TrialKey, k.Utilities.ayk(296)), ConfigWriter.CipherKey, ConfigWriter.CipherIV));
			Assert.True(data.Trial);
		}

		[Fact]
		public void DecryptReturnsFalseOnAValueThatDoesNotParse()
		{
			ConfigWriter.LicenseData data = new ConfigWriter.LicenseData();

			// Decrypt returns false on "many" but keeps what it set before it, so RunCount is
			// still 3.
			Assert.False(data.Decrypt(EncryptRecord(Paths.RunCountKey, "3", Paths.DayCountKey, "many"), ConfigWriter.CipherKey, ConfigWriter.CipherIV));
			Assert.Equal(3, data.RunCount);
		}

		[Fact]
		public void DecryptThrowsOnAWrongKeyOrBadBase64()
		{
			string record = new ConfigWriter.LicenseData().Encrypt(ConfigWriter.CipherKey, ConfigWriter.CipherIV);
			byte[] wrongKey = new byte[32];

			Assert.ThrowsAny<CryptographicException>(() => new ConfigWriter.LicenseData().Decrypt(record, wrongKey, ConfigWriter.CipherIV));
			Assert.Throws<FormatException>(() => new ConfigWriter.LicenseData().Decrypt("not base64!", ConfigWriter.CipherKey, ConfigWriter.CipherIV));
		}

		[Fact]
		public void AppendValueRefusesAnUnhandledType()
		{
			Assert.Throws<Exception>(() => new ConfigWriter.LicenseData().AppendValue(1.5));
		}

		private static readonly RegistryKey[] Hives = { Registry.CurrentUser, Registry.ClassesRoot, Registry.Users, Registry.LocalMachine };

		private static string ReadStored(string subKey)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Paths.Path01 + subKey + k.Utilities.ayk(290)))
			{
				return key == null ? null : (string)key.GetValue(k.Utilities.ayk(296));
			}
		}

		// Runs WriteConfiguration, hands the places it writes to the check, and removes them.
		private static void WriteAndCheck(string name, string storedName, bool extraCopy, Action<string, string, string> check)
		{
			ConfigWriter.LicenseData data = new ConfigWriter.LicenseData();
			string expected = data.Encrypt(ConfigWriter.CipherKey, ConfigWriter.CipherIV);
			string shared = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Paths.Path02 + storedName;
			// The copy beside the program goes next to the assembly of the type passed to
			// WriteConfiguration, here the test assembly.
			string beside = Path.Combine(Path.GetDirectoryName(typeof(LicenseStoreTests).Assembly.Location), storedName);
			try
			{
				ConfigWriter.WriteConfiguration(ref data, typeof(LicenseStoreTests), extraCopy, name);
				check(expected, shared, beside);
			}
			finally
			{
				// Both names are deleted under all four hives. With false, DeleteSubKeyTree
				// ignores an absent key, and the catch swallows hives the test may not write.
				foreach (RegistryKey hive in Hives)
				{
					foreach (string subKey in new[] { storedName, ConfigWriter.SubKeyPrefix })
					{
						try
						{
							hive.DeleteSubKeyTree(Paths.Path01 + subKey + k.Utilities.ayk(290), false);
						}
						catch (Exception)
						{
						}
					}
				}
				// File.Delete does not throw for a missing file in an existing folder, so cleanup
				// also works after a failed write.
				File.Delete(shared);
				File.Delete(beside);
			}
		}

		[Fact]
		public void WriteConfigurationStoresTheRecordInTheRegistryAndBothFiles()
		{
			// With a name and extraCopy set, the same record goes into two registry keys and two
			// files.
			WriteAndCheck("StoreTest", "StoreTest", true, (expected, shared, beside) =>
			{
				Assert.Equal(expected, ReadStored("StoreTest"));
				Assert.Equal(expected, ReadStored(ConfigWriter.SubKeyPrefix));
				Assert.Equal(expected, File.ReadAllText(shared, Encoding.Unicode));
				Assert.Equal(expected, File.ReadAllText(beside, Encoding.Unicode));
			});
		}

		[Theory]
		[InlineData(null)]
		[InlineData("")]
		public void WriteConfigurationWithNoNameUsesTheDefaultNameAndNoExtraCopy(string name)
		{
			// Null and "" both fall back to DefaultName. With extraCopy false, no SubKeyPrefix
			// copy is made.
			WriteAndCheck(name, ConfigWriter.DefaultName, false, (expected, shared, beside) =>
			{
				Assert.Equal(expected, ReadStored(ConfigWriter.DefaultName));
				// ReadStored gives null when OpenSubKey finds no key.
				Assert.Null(ReadStored(ConfigWriter.SubKeyPrefix));
				Assert.True(File.Exists(shared));
			});
		}

		[Fact]
		public void GetLicenseKeyGivesTheKeyOfTheSelectedBuilder()
		{
			// The hidden mode is not the one that picks the secondary builder.
			Assert.NotEqual(k.Utilities.ayk(1608), ConfigWriter.GetKeyMode());
			// In this mode GetLicenseKey must equal the tertiary builder with false as its seventh
			// flag.
			Assert.Equal(ConfigWriter.BuildKeyFromTertiaryCache(false, true, true, true, true, true, false), ConfigWriter.GetLicenseKey(false, true, true, true, true, true));
		}

		[Fact]
		public void ClearedGroupsChainTheSameWayInEveryBuilder()
		{
			// With every flag false, all three builders give just the formatted empty string. One
			// set flag changes the primary builder's result.
			string key = ConfigWriter.FormatKeyGroups("", false, false, false, false, false, false);

			Assert.Equal(key, ConfigWriter.BuildKeyFromPrimaryCache(false, false, false, false, false, false, false));
			Assert.Equal(key, ConfigWriter.BuildKeyFromSecondaryCache(false, false, false, false, false, false, false));
			Assert.Equal(key, ConfigWriter.BuildKeyFromTertiaryCache(false, false, false, false, false, false, false));
			Assert.NotEqual(key, ConfigWriter.BuildKeyFromPrimaryCache(false, false, false, false, true, false, false));
		}

		[Theory]
		[InlineData("GetUserName")]
		[InlineData("GetHardwareSignature")]
		[InlineData("GetAdapterMacAddress")]
		[InlineData("GetConfiguredMacAddress")]
		[InlineData("GetPhysicalMacAddress")]
		[InlineData("GetAdaptersInfoAddress")]
		public void MachineIdentifiersAreEmptyWhereTheyCannotBeRead(string getter)
		{
			MethodInfo method = typeof(ConfigWriter).GetMethod(getter, BindingFlags.Static | BindingFlags.NonPublic);

			// Each getter returns "" rather than null or an exception when the value cannot be
			// read.
			Assert.Equal("", method.Invoke(null, null));
		}

		[Fact]
		public void UriToLocalPathKeepsTheFragment()
		{
			// Uri.LocalPath leaves out the "#2" fragment, but UriToLocalPath keeps it in the path.
			Assert.Equal("/tmp/store#2", ConfigWriter.UriToLocalPath("file:///tmp/store#2"));
		}
	}
}
