using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Web.Services.Protocols;
using Licensing;
using Xunit;

namespace App.Tests
{
	public class LicenseVerificationTests
	{
		// Signed content: a 4-byte little-endian signature length, the signature, then the data.
		private static byte[] Content(byte[] signature, byte[] data)
		{
			return BitConverter.GetBytes(signature.Length).Concat(signature).Concat(data).ToArray();
		}

		private static byte[] Payload(params string[] parts)
		{
			return Encoding.Unicode.GetBytes(string.Join("|", parts));
		}

		private static string Text(string text)
		{
			return Convert.ToBase64String(Encoding.Unicode.GetBytes(text));
		}

		private static ConfigWriter.LicenseRecord Read(params string[] parts)
		{
			ConfigWriter.LicenseRecord record = new ConfigWriter.LicenseRecord();
			// ReadPayload reads the data after the length header without checking the signature,
			// so any three bytes do here.
			Assert.True(record.ReadPayload(Content(new byte[] { 1, 2, 3 }, Payload(parts))));
			return record;
		}

		[Fact]
		public void ReadPayloadReadsBooleansTextNumbersAndDates()
		{
			// Expires is yyyyMMddHHmm in local time. "202701020304" is 2027-01-02 03:04, a
			// trailing Z reads it as UTC and converts it to local time, and eight digits give
			// midnight. ProductEdition is trimmed into Owner.
			ConfigWriter.LicenseRecord record = Read("IsRoyalty", "1", "IsTrialPeriod", "0", "ProductEdition", Text(" Pro "), "LicenseEvents", "12", "Expires", "202701020304");

			Assert.True(record.Valid);
			Assert.False(record.Active);
			Assert.Equal("Pro", record.Owner);
			Assert.Equal(12, record.Quota);
			Assert.Equal(new DateTime(2027, 1, 2, 3, 4, 0), record.ExpiresOn);
			Assert.Equal(new DateTime(2027, 1, 2, 3, 4, 0, DateTimeKind.Utc).ToLocalTime(), Read("Expires", "202701020304Z").ExpiresOn);
			Assert.Equal(new DateTime(2027, 1, 2), Read("Expires", "20270102").ExpiresOn);
		}

		[Fact]
		public void QueryRouterFlagCopiesQrsDataIntoKey()
		{
			Assert.Equal("key", Read("QRSKey", Text("key"), "QRSData", Text("data")).Key);
			// With IsQueryRouter set, Key holds the QRSData text instead of the QRSKey text.
			Assert.Equal("data", Read("QRSKey", Text("key"), "QRSData", Text("data"), "IsQueryRouter", "1").Key);
		}

		[Theory]
		[InlineData("IsIsmgLicense")]
		[InlineData("HasAd")]
		[InlineData("IsSerializerEdition")]
		[InlineData("Converter2FirebirdEditionActive")]
		[InlineData("Converter2MySQLEditionActive")]
		[InlineData("Converter2SQLiteEditionActive")]
		public void AnyOfTheSixFlagsClearsPending(string flag)
		{
			Assert.True(Read("IsServer", "1").Pending);
			Assert.False(Read("IsServer", "1", flag, "1").Pending);
		}

		[Fact]
		public void GlobalKeyFillsPropertiesWithUnderscores()
		{
			// Entries are split on '|'. In names "___" becomes "_", and in values '~' becomes '_'.
			// So "a___b|c~d|e|f" gives a_b=c_d and e=f.
			ConfigWriter.LicenseRecord record = Read("GlobalKey", Text("a___b|c~d|e|f"));

			Assert.Equal(2, record.Properties.Count);
			Assert.Equal("c_d", record.Properties["a_b"]);
			Assert.Equal("f", record.Properties["e"]);
		}

		[Fact]
		public void ReadPayloadRefusesUnknownKeysAndBadBase64()
		{
			ConfigWriter.LicenseRecord record = new ConfigWriter.LicenseRecord();

			Assert.False(record.ReadPayload(Content(new byte[0], Payload("Unknown", "1"))));
			Assert.False(record.ReadPayload(Content(new byte[0], Payload("QRSKey", "not base64!"))));
			// A single byte is shorter than the 4-byte length header, so the result is false
			// rather than an exception.
			Assert.False(record.ReadPayload(new byte[] { 1 }));
		}

		[Fact]
		public void VerifySignatureRefusesContentUnderTheProgramsHiddenKey()
		{
			ConfigWriter.LicenseRecord record = new ConfigWriter.LicenseRecord();

			Assert.False(record.VerifySignature(Content(new byte[256], Payload("IsRoyalty", "1"))));
			Assert.False(record.VerifySignature(new byte[] { 1, 2 }));
			// A negative signature length with no data after it gives false, not an exception.
			Assert.False(record.VerifySignature(BitConverter.GetBytes(-5)));
		}

		private static ConfigWriter.CustomRsa Import(RSACryptoServiceProvider rsa, bool includePrivate)
		{
			ConfigWriter.CustomRsa custom = new ConfigWriter.CustomRsa(rsa.KeySize);
			custom.ImportParameters(rsa.ExportParameters(includePrivate));
			return custom;
		}

		[Fact]
		public void CustomRsaVerifiesMd5Pkcs1Signatures()
		{
			using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024))
			{
				byte[] data = Encoding.UTF8.GetBytes("licence data");
				// SignData with "MD5" gives a PKCS#1 v1.5 signature whose DigestInfo names MD5,
				// which is the form CustomRsa checks.
				byte[] signature = rsa.SignData(data, "MD5");
				ConfigWriter.CustomRsa custom = Import(rsa, false);

				Assert.True(custom.VerifySignature(data, signature));
				Assert.False(custom.VerifySignature(Encoding.UTF8.GetBytes("licence datA"), signature));
				signature[signature.Length - 1] ^= 1;
				Assert.False(custom.VerifySignature(data, signature));
				// The first 100 bytes of a 128-byte signature are refused, because the length must
				// match the modulus.
				Assert.False(custom.VerifySignature(data, signature.Take(100).ToArray()));
			}
		}

		[Fact]
		public void CustomRsaDecryptsWhatItEncrypts()
		{
			using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024))
			{
				ConfigWriter.CustomRsa custom = Import(rsa, true);
				// The first byte is 0, so the value stays below the 1024-bit modulus and plain RSA
				// gives it back unchanged. The size is 128 bytes, the modulus length.
				byte[] input = Enumerable.Range(0, 128).Select(i => (byte)(i * 7)).ToArray();

				byte[] encrypted = custom.EncryptValue(input);

				Assert.NotEqual(input, encrypted);
				Assert.Equal(input, custom.DecryptValue(encrypted));
				// Only inputs of exactly the modulus length are taken. 127 or 129 bytes throw
				// instead of being padded or cut.
				Assert.Throws<ArgumentException>(() => custom.EncryptValue(new byte[127]));
				Assert.Throws<ArgumentException>(() => custom.DecryptValue(new byte[129]));
			}
		}

		private class SavedKeyContext : LicenseContext
		{
			private string key;

			public SavedKeyContext(string key)
			{
				this.key = key;
			}

			public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
			{
				return key;
			}
		}

		[Fact]
		public void GetLicenseWithNoSavedKeyGivesNullOrThrows()
		{
			ConfigWriter provider = new ConfigWriter();

			// A plain LicenseContext has no saved key, so the result is null, or a
			// LicenseException when exceptions are allowed.
			Assert.Null(provider.GetLicense(new LicenseContext(), typeof(string), "x", false));
			Assert.Throws<LicenseException>(() => provider.GetLicense(new LicenseContext(), typeof(string), "x", true));
			Assert.Null(provider.GetLicense(new SavedKeyContext("not base64!"), typeof(string), "x", false));
		}

		[Fact]
		public void GetLicenseRefusesContentSignedWithAnotherKey()
		{
			// The content is well formed but signed with a freshly made key, so the program's own
			// key rejects it.
			using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048))
			{
				byte[] payload = Payload("IsRoyalty", "1");
				string key = Convert.ToBase64String(Content(rsa.SignData(payload, "MD5"), payload));

				Assert.Null(new ConfigWriter().GetLicense(new SavedKeyContext(key), typeof(string), "x", false));
			}
		}

		private static int FreePort()
		{
			// Port 0 lets the system pick a free port. The probe is stopped so the server can bind
			// that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		[Fact]
		public void ActivationIsSentAsSoapAndTheRefusalComesBack()
		{
			int port = FreePort();
			using (LicenseServer server = new LicenseServer(port))
			{
				byte[] request = { 1, 2, 3, 250 };
				ConfigWriter.ActivationClient client = new ConfigWriter.ActivationClient("http://127.0.0.1:" + port + "/activation.asmx");

				SoapException refusal = Assert.ThrowsAny<SoapException>(() => client.ActivateLicense(request));

				Assert.Equal("Activation refused", refusal.Message);

				// tempuri.org is the default ASMX namespace. The request bytes travel
				// base64-encoded in the license element.
				Assert.Contains("<Activate xmlns=\"http://tempuri.org/\">", server.LastRequest);
				Assert.Contains("<license>" + Convert.ToBase64String(request) + "</license>", server.LastRequest);
			}
		}
	}
}
