// Stands in for the obfuscator's runtime (Text2.FeatureFlags): it decodes nothing. The hidden
// strings stay hidden (empty text), no flag is set, and the hashes and ciphers are the plain
// framework ones with no key of their own.
using System.Reflection;
using System.Security.Cryptography;

namespace Text2
{
	public static class FeatureFlags
	{
		public static string avo(int id) => string.Empty;

		public static string GetString(int id) => string.Empty;

		public static bool IsEnabled(int id) => false;

		public static byte[] ComputeHash(byte[] data)
		{
			using (var md5 = MD5.Create())
				return md5.ComputeHash(data);
		}

		public static byte[] avm(byte[] data) => ComputeHash(data);

		public static SymmetricAlgorithm avl() => Aes.Create();

		public static SymmetricAlgorithm CreateCipher() => Aes.Create();

		public static string GetAssemblyPath(Assembly assembly) => assembly.Location;
	}
}
