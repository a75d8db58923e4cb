// Stands in for the obfuscator's runtime (Support.ResourceLocator): it holds no token table, so no
// hidden type reference resolves and the code that needs one fails.
using System;

namespace Support
{
	public static class ResourceLocator
	{
		public static RuntimeTypeHandle GetTypeHandle(int token)
		{
			throw new TypeLoadException();
		}
	}
}
