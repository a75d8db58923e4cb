// Stands in for the obfuscator's runtime (cm.FeatureFlags): it decodes nothing. ComputeHash is a
// plain SHA-256 (Base64), so a hash compared with the shipped constant does not match, and Fail
// ends the start by throwing, as a tamper failure does.
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace cm
{
	public static class FeatureFlags
	{
		public static string ComputeHash(string value, string salt)
		{
			using (var sha = SHA256.Create())
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(value + salt)));
		}

		public static void Fail()
		{
			throw new SecurityException("The program's integrity check failed.");
		}
	}
}
