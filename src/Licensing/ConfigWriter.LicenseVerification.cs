using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;
#if LICENSE_RUNTIME
using yD373v1av6n56TsdGE;
#endif

namespace Licensing
{
	internal partial class ConfigWriter : LicenseProvider
	{
#if LICENSE_RUNTIME
		private partial class UsageCheckState
		{
			internal void Tick(object stateInfo)
			{
				bool lockTaken = false;
				object lockObject = default(object);
				try
				{
					Monitor.Enter(lockObject = syncRoot, ref lockTaken);
					state.UsageCount++;
					ShutdownNotifier.GetInstance().UpdateUsage(state.UsageCount);
					WriteConfiguration(ref state, hostType, true, null);
					if (state.UsageCount < settings.Interval)
					{
						return;
					}
					if (!hasIncremented)
					{
						Counters.ExpiredCount++;
						hasIncremented = true;
					}
					if (!((settings.Enforced && Counters.Threshold <= Counters.ExpiredCount) || (!settings.Enforced && Counters.ExpiredCount > 0)))
					{
						return;
					}
					if (settings != null && settings.Restricted)
					{
						ShutdownNotifier.GetInstance().SetStatus(LicenseStatus.State.Restricted);
					}
					else
					{
						ShutdownNotifier.GetInstance().SetStatus(LicenseStatus.State.Expired);
					}
					if (ShutdownNotifier.GetInstance().GetStorageLocation() == StorageKind.StorageLocation.HDD)
					{
						ShutdownNotifier.GetInstance().SaveToDisk(ShutdownNotifier.GetInstance().GetLicenseState());
					}
					if (ShutdownNotifier.GetInstance().GetStorageLocation() == StorageKind.StorageLocation.ExternalAssembly)
					{
						ShutdownNotifier.GetInstance().SaveToAssembly(ShutdownNotifier.GetInstance().GetLicenseState());
					}
					ExpiryTimer.Dispose();
					if (settings.Bound)
					{
						int remaining = settings.Interval - state.UsageCount;
						if (remaining < 0)
						{
							remaining = 0;
						}
						string message = settings.Url;
						message = message.Replace(LicenseStorePaths.UsedToken, state.UsageCount.ToString());
						message = message.Replace(LicenseStorePaths.LimitToken, settings.Interval.ToString());
						message = message.Replace(LicenseStorePaths.RemainingToken, remaining.ToString());
						if (settings.ShowNotice)
						{
							if (renewalEnabled)
							{
								ExpiryWatcher.WatchTimer = new Timer(new TimerCallback(new ExpiryWatcher().OnTick), null, initialRenewalDelay, 30000);
							}
							try
							{
								EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
							}
							catch
							{
							}
						}
						ShowMessage(message);
					}
					ShutdownNotifier.NotifyShutdown();
					if (!settings.ShowNotice)
					{
						return;
					}
					try
					{
						TerminateProcess(GetCurrentProcess(), 1);
					}
					catch
					{
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(lockObject);
					}
				}
			}
		}
#endif

		[LicenseProvider(typeof(ConfigWriter))]
		private class LicenseValidator
		{
			private void ValidateLicense()
			{
				LicenseManager.Validate(typeof(ConfigWriter));
			}
		}

		internal class RuntimeLicense : License
		{
			private object instance;

			private string licenseKey;

			internal object Context;

			public override string LicenseKey => licenseKey;

			public RuntimeLicense(object instance, string key)
			{
				this.instance = instance;
				licenseKey = key;
			}

			public override void Dispose()
			{
			}
		}

		/// <summary>
		/// A key of the given size in bits, read from its XML form.
		/// </summary>
		internal static CustomRsa ber(string xml, int keySize)
		{
			CustomRsa rsa = new CustomRsa(keySize);
			rsa.FromXmlString(xml);
			return rsa;
		}

		internal static bool bes(CustomRsa rsa, byte[] data, byte[] signature)
		{
			return rsa.VerifySignature(data, signature);
		}

		/// <summary>
		/// The saved key is the Base64 text of a signed licence. It is accepted only when its
		/// signature checks out and its payload reads; otherwise no licence is given.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			string key = context.GetSavedLicenseKey(type, null);
			if (key != null)
			{
				try
				{
					byte[] content = Convert.FromBase64String(key);
					LicenseRecord record = new LicenseRecord();
					if (record.VerifySignature(content) && record.ReadPayload(content))
					{
						return new RuntimeLicense(instance, key);
					}
				}
				catch (FormatException)
				{
				}
			}
			if (allowExceptions)
			{
				throw new LicenseException(type, instance);
			}
			return null;
		}

		internal class CustomRsa : RSA
		{
			private const int VersionOne = 1;

			private const int VersionTwo = 2;

			internal static byte[] DigestInfoPrefix = new byte[]
			{
				48, 32, 48, 12, 6, 8, 42, 134, 72, 134,
				247, 13, 2, 0, 5, 0, 4, 16
			};

			internal int KeySizeBytes;

			internal BigNumber Modulus;

			internal BigNumber PublicExponent;

			internal BigNumber PrimeP;

			internal BigNumber PrimeQ;

			internal BigNumber ExponentDP;

			internal BigNumber ExponentDQ;

			internal BigNumber CoefficientQInverse;

			internal BigNumber PrivateExponent;

			public override string KeyExchangeAlgorithm => k.Utilities.GetString(9360);

			public override string SignatureAlgorithm => k.Utilities.GetString(9394);

			public override int KeySize
			{
				get
				{
					return KeySizeBytes << 3;
				}
				set
				{
					throw new ArgumentException();
				}
			}

			public CustomRsa()
			{
				KeySizeBytes = 256;
			}

			public CustomRsa(int keySize)
			{
				KeySizeBytes = keySize / 8;
			}

			public override void FromXmlString(string xmlString)
			{
				StringReader input = new StringReader(xmlString);
				XmlTextReader xmlTextReader = new XmlTextReader(input);
				xmlTextReader.XmlResolver = null;
				BigNumber none;
				Modulus = (PublicExponent = (PrimeP = (PrimeQ = (ExponentDP = (ExponentDQ = (CoefficientQInverse = (none = null)))))));
				PrivateExponent = none;
				while (true)
				{
					switch (xmlTextReader.MoveToContent())
					{
					case XmlNodeType.None:
						return;
					case XmlNodeType.Element:
					{
						string name = xmlTextReader.Name;
						if (!ReadXmlComponent(xmlTextReader, name, k.Utilities.GetString(9088), ref Modulus) && !ReadXmlComponent(xmlTextReader, name, k.Utilities.GetString(9106), ref PublicExponent) && !ReadXmlComponent(xmlTextReader, name, k.Utilities.GetString(9126), ref PrimeP) && !ReadXmlComponent(xmlTextReader, name, k.Utilities.GetString(9132), ref PrimeQ) && !ReadXmlComponent(xmlTextReader, name, k.Utilities.GetString(9138), ref ExponentDP) && !ReadXmlComponent(xmlTextReader, name, k.Utilities.GetString(9146), ref ExponentDQ) && !ReadXmlComponent(xmlTextReader, name, k.Utilities.GetString(9154), ref CoefficientQInverse) && !ReadXmlComponent(xmlTextReader, name, k.Utilities.GetString(3992), ref PrivateExponent))
						{
							xmlTextReader.ReadString();
						}
						break;
					}
					case XmlNodeType.EndElement:
						xmlTextReader.ReadEndElement();
						break;
					default:
						throw new ArgumentException();
					}
				}
			}

			public override void ImportParameters(RSAParameters parameters)
			{
				Modulus = new BigNumber(parameters.Modulus);
				PublicExponent = new BigNumber(parameters.Exponent);
				PrimeP = ((!object.ReferenceEquals(parameters.P, null)) ? new BigNumber(parameters.P) : null);
				PrimeQ = ((!object.ReferenceEquals(parameters.Q, null)) ? new BigNumber(parameters.Q) : null);
				ExponentDP = ((!object.ReferenceEquals(parameters.DP, null)) ? new BigNumber(parameters.DP) : null);
				ExponentDQ = ((!object.ReferenceEquals(parameters.DQ, null)) ? new BigNumber(parameters.DQ) : null);
				CoefficientQInverse = ((!object.ReferenceEquals(parameters.InverseQ, null)) ? new BigNumber(parameters.InverseQ) : null);
				PrivateExponent = ((!object.ReferenceEquals(parameters.D, null)) ? new BigNumber(parameters.D) : null);
			}

			public override RSAParameters ExportParameters(bool includePrivateParameters)
			{
				RSAParameters result = default(RSAParameters);
				result.Modulus = Modulus.GetBytes();
				result.Exponent = PublicExponent.GetBytes();
				if (includePrivateParameters)
				{
					result.P = PrimeP.GetBytes();
					result.Q = PrimeQ.GetBytes();
					result.DP = ExponentDP.GetBytes();
					result.DQ = ExponentDQ.GetBytes();
					result.InverseQ = CoefficientQInverse.GetBytes();
					result.D = PrivateExponent.GetBytes();
				}
				return result;
			}

			public byte[] EncryptPublic(byte[] data)
			{
				if (data.Length != KeySizeBytes)
				{
					throw new ArgumentException(k.Utilities.GetString(9174));
				}
				if (object.ReferenceEquals(Modulus, null))
				{
					throw new ArgumentException(k.Utilities.GetString(9246));
				}
				BigNumber value = new BigNumber(data);
				if (value >= Modulus)
				{
					throw new ArgumentException(k.Utilities.GetString(9272));
				}
				value = value.ModPow(PublicExponent, Modulus);
				byte[] bytes = value.GetBytes();
				return PadToLength(bytes, KeySizeBytes);
			}

			public byte[] DecryptPrivate(byte[] data)
			{
				if (data.Length != KeySizeBytes)
				{
					throw new ArgumentException(k.Utilities.GetString(9174));
				}
				if (object.ReferenceEquals(PrivateExponent, null))
				{
					throw new ArgumentException(k.Utilities.GetString(9318));
				}
				BigNumber value = new BigNumber(data);
				if (value >= Modulus)
				{
					throw new ArgumentException(k.Utilities.GetString(9272));
				}
				value = value.ModPow(PrivateExponent, Modulus);
				byte[] bytes = value.GetBytes();
				return PadToLength(bytes, KeySizeBytes);
			}

			public bool VerifySignatureHash(byte[] hash, byte[] signature)
			{
				int length = signature.Length;
				if (length != KeySizeBytes)
				{
					return false;
				}
				byte[] decrypted = EncryptPublic(signature);
				if (decrypted[0] != 0 || decrypted[1] != 1)
				{
					return false;
				}
				int total = decrypted.Length;
				for (int index = 2; index < total - 1; index++)
				{
					byte current = decrypted[index];
					if (current == 0)
					{
						index++;
						int remaining = total - index;
						if (remaining == 34)
						{
							if (decrypted[index + 13] != 5)
							{
								return false;
							}
							decrypted[index + 13] = 0;
							if (!MatchBytes(decrypted, index, DigestInfoPrefix, 0, 18))
							{
								return false;
							}
							return MatchBytes(decrypted, index + 18, hash, 0, 16);
						}
						return false;
					}
					if (current != byte.MaxValue)
					{
						break;
					}
				}
				return false;
			}

			public bool VerifySignature(byte[] data, byte[] signature)
			{
				byte[] hash = k.Utilities.ComputeHash(data);
				return VerifySignatureHash(hash, signature);
			}

			public override byte[] EncryptValue(byte[] rgb)
			{
				return EncryptPublic(rgb);
			}

			public override byte[] DecryptValue(byte[] rgb)
			{
				return DecryptPrivate(rgb);
			}

			protected override void Dispose(bool disposing)
			{
				BigNumber none;
				Modulus = (PublicExponent = (PrimeP = (PrimeQ = (ExponentDP = (ExponentDQ = (CoefficientQInverse = (none = null)))))));
				PrivateExponent = none;
			}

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

			internal byte[] PadToLength(byte[] data, int length)
			{
				int dataLength = data.Length;
				if (dataLength >= length)
				{
					return data;
				}
				byte[] result = new byte[length];
				int padding = length - dataLength;
				for (int i = 0; i < padding; i++)
				{
					result[i] = 0;
				}
				Array.Copy(data, 0, result, padding, dataLength);
				return result;
			}

			private bool ReadXmlComponent(XmlReader reader, string name, string expectedName, ref BigNumber value)
			{
				if (string.Compare(name, expectedName, ignoreCase: true) != 0)
				{
					return false;
				}
				string text = reader.ReadString();
				byte[] rgb = Convert.FromBase64String(text);
				value = new BigNumber(rgb);
				return true;
			}
		}

		internal partial class BigNumber
		{
			private uint wordCount;

			private uint[] words;

			public BigNumber(Sign sign, uint length)
			{
				wordCount = 1u;
				words = new uint[length];
				wordCount = length;
			}

			public BigNumber(BigNumber other)
			{
				wordCount = 1u;
				words = (uint[])other.words.Clone();
				wordCount = other.wordCount;
			}

			public BigNumber(BigNumber other, uint length)
			{
				wordCount = 1u;
				words = new uint[length];
				for (uint i = 0u; i < other.wordCount; i++)
				{
					words[i] = other.words[i];
				}
				wordCount = other.wordCount;
			}

			public BigNumber(byte[] data)
			{
				wordCount = 1u;
				wordCount = (uint)(data.Length >> 2);
				int leftover = data.Length & 3;
				if (leftover != 0)
				{
					wordCount++;
				}
				words = new uint[wordCount];
				int position = data.Length - 1;
				int index = 0;
				while (position >= 3)
				{
					words[index] = (uint)((data[position - 3] << 24) | (data[position - 2] << 16) | (data[position - 1] << 8) | data[position]);
					position -= 4;
					index++;
				}
				switch (leftover)
				{
				case 1:
					words[wordCount - 1] = data[0];
					break;
				case 2:
					words[wordCount - 1] = (uint)((data[0] << 8) | data[1]);
					break;
				case 3:
					words[wordCount - 1] = (uint)((data[0] << 16) | (data[1] << 8) | data[2]);
					break;
				}
				TrimLeadingZeros();
			}

			public BigNumber(uint value)
			{
				wordCount = 1u;
				uint[] initial = new uint[1]
				{
					value
				};
				words = initial;
			}

			public BigNumber(ulong value)
			{
				wordCount = 1u;
				uint[] initial = new uint[2]
				{
					(uint)value,
					(uint)(value >> 32)
				};
				words = initial;
				wordCount = 2u;
				TrimLeadingZeros();
			}

			public static implicit operator BigNumber(uint value)
			{
				return new BigNumber(value);
			}

			public static implicit operator BigNumber(int value)
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(k.Utilities.GetString(9482));
				}
				return new BigNumber((uint)value);
			}

			public static implicit operator BigNumber(ulong value)
			{
				return new BigNumber(value);
			}

			public static BigNumber operator +(BigNumber left, BigNumber right)
			{
				if (left == 0u)
				{
					return new BigNumber(right);
				}
				if (right == 0u)
				{
					return new BigNumber(left);
				}
				return Kernel.Add(left, right);
			}

			public static BigNumber operator -(BigNumber left, BigNumber right)
			{
				if (right == 0u)
				{
					return new BigNumber(left);
				}
				if (left == 0u)
				{
					throw new ArithmeticException();
				}
				switch (Kernel.Compare(left, right))
				{
				case Sign.Zero:
					return 0u;
				case Sign.Positive:
					return Kernel.Subtract(left, right);
				case Sign.Negative:
					throw new ArithmeticException();
				default:
					throw new Exception();
				}
			}

			public static int operator %(BigNumber left, int right)
			{
				if (right > 0)
				{
					return (int)Kernel.DwordMod(left, (uint)right);
				}
				return -(int)Kernel.DwordMod(left, (uint)(-right));
			}

			public static uint operator %(BigNumber left, uint right)
			{
				return Kernel.DwordMod(left, right);
			}

			public static BigNumber operator %(BigNumber left, BigNumber right)
			{
				return Kernel.DivMod(left, right)[1];
			}

			public static BigNumber operator /(BigNumber left, int right)
			{
				if (right > 0)
				{
					return Kernel.DwordDivide(left, (uint)right);
				}
				throw new ArithmeticException();
			}

			public static BigNumber operator /(BigNumber left, BigNumber right)
			{
				return Kernel.DivMod(left, right)[0];
			}

			public static BigNumber operator *(BigNumber left, BigNumber right)
			{
				if (left == 0u || right == 0u)
				{
					return 0u;
				}
				if (left.words.Length < left.wordCount)
				{
					throw new IndexOutOfRangeException(k.Utilities.GetString(9496));
				}
				if (right.words.Length < right.wordCount)
				{
					throw new IndexOutOfRangeException(k.Utilities.GetString(9532));
				}
				BigNumber product = new BigNumber(Sign.Positive, left.wordCount + right.wordCount);
				Kernel.Multiply(left.words, 0u, left.wordCount, right.words, 0u, right.wordCount, product.words, 0u);
				product.TrimLeadingZeros();
				return product;
			}

			public static BigNumber operator *(BigNumber left, int right)
			{
				if (right < 0)
				{
					throw new ArithmeticException();
				}
				if (right == 0)
				{
					return 0u;
				}
				if (right == 1)
				{
					return new BigNumber(left);
				}
				return Kernel.MultiplyByDword(left, (uint)right);
			}

			public static BigNumber operator <<(BigNumber value, int shift)
			{
				return Kernel.LeftShift(value, shift);
			}

			public static BigNumber operator >>(BigNumber value, int shift)
			{
				return Kernel.RightShift(value, shift);
			}

			public int BitLength()
			{
				TrimLeadingZeros();
				uint topWord = words[wordCount - 1];
				uint mask = 1u << 31;
				uint bits;
				for (bits = 32u; bits > 0 && (topWord & mask) == 0; bits--)
				{
					mask >>= 1;
				}
				bits += wordCount - 1 << 5;
				return (int)bits;
			}

			public bool TestBit(int bitNumber)
			{
				if (bitNumber < 0)
				{
					throw new IndexOutOfRangeException(k.Utilities.GetString(9568));
				}
				uint wordIndex = (uint)(bitNumber >> 5);
				byte bitIndex = (byte)(bitNumber & 0x1F);
				uint mask = (uint)(1 << bitIndex);
				return (words[wordIndex] | mask) == words[wordIndex];
			}

			public byte[] GetBytes()
			{
				return ToBigEndianBytes();
			}

			public byte[] ToBigEndianBytes()
			{
				if (this == 0u)
				{
					return new byte[1];
				}
				int bits = BitLength();
				int byteCount = bits >> 3;
				if ((bits & 7) != 0)
				{
					byteCount++;
				}
				byte[] result = new byte[byteCount];
				int chunk = byteCount & 3;
				if (chunk == 0)
				{
					chunk = 4;
				}
				int offset = 0;
				for (int wordIndex = (int)(wordCount - 1); wordIndex >= 0; wordIndex--)
				{
					uint word = words[wordIndex];
					for (int byteIndex = chunk - 1; byteIndex >= 0; byteIndex--)
					{
						result[offset + byteIndex] = (byte)(word & 0xFF);
						word >>= 8;
					}
					offset += chunk;
					chunk = 4;
				}
				return result;
			}

			public static bool operator ==(BigNumber left, uint right)
			{
				if (left.wordCount != 1)
				{
					left.TrimLeadingZeros();
				}
				return left.wordCount == 1 && left.words[0] == right;
			}

			public static bool operator !=(BigNumber left, uint right)
			{
				if (left.wordCount != 1)
				{
					left.TrimLeadingZeros();
				}
				return left.wordCount != 1 || !(left.words[0] == right);
			}

			public static bool operator ==(BigNumber left, BigNumber right)
			{
				if ((object)left == right)
				{
					return true;
				}
				if (null == left || null == right)
				{
					return false;
				}
				return Kernel.Compare(left, right) == Sign.Zero;
			}

			public static bool operator !=(BigNumber left, BigNumber right)
			{
				if ((object)left == right)
				{
					return false;
				}
				if (null == left || null == right)
				{
					return true;
				}
				return Kernel.Compare(left, right) != Sign.Zero;
			}

			public static bool operator >(BigNumber left, BigNumber right)
			{
				return (int)Kernel.Compare(left, right) > 0;
			}

			public static bool operator <(BigNumber left, BigNumber right)
			{
				return (int)Kernel.Compare(left, right) < 0;
			}

			public static bool operator >=(BigNumber left, BigNumber right)
			{
				return (int)Kernel.Compare(left, right) >= 0;
			}

			public static bool operator <=(BigNumber left, BigNumber right)
			{
				return (int)Kernel.Compare(left, right) <= 0;
			}

			public Sign Compare(BigNumber other)
			{
				return Kernel.Compare(this, other);
			}

			private void TrimLeadingZeros()
			{
				while (wordCount > 0 && words[wordCount - 1] == 0)
				{
					wordCount--;
				}
				if (wordCount == 0)
				{
					wordCount++;
				}
			}

			public override int GetHashCode()
			{
				uint hash = 0u;
				for (uint i = 0u; i < wordCount; i++)
				{
					hash ^= words[i];
				}
				return (int)hash;
			}
		}
	}
}
