using System.Reflection;
using System.Security.Cryptography;

namespace k
{
	internal static partial class Utilities
	{
		/// <summary>
		/// MD5, the digest whose DigestInfo prefix CustomRsa checks.
		/// </summary>
		internal static byte[] ComputeHash(byte[] data)
		{
			// MD5.Create gives a disposable hash object, and the using block releases it after the
			// one digest.
			using (MD5 md5 = MD5.Create())
			{
				return md5.ComputeHash(data);
			}
		}

		internal static byte[] ayi(byte[] data)
		{
			return ComputeHash(data);
		}

		internal static SymmetricAlgorithm CreateCipher()
		{
			return Aes.Create();
		}

		internal static SymmetricAlgorithm ayh()
		{
			return CreateCipher();
		}

		internal static string ayo(Assembly assembly)
		{
			return assembly.Location;
		}
	}
}
