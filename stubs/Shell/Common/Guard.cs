// Stand-in for the maker's common library (Devart.Guard): argument checks that throw the framework's
// argument exceptions.
using System;

namespace Devart
{
	public static class Guard
	{
		public static void ArgumentNotNull(object value, string name)
		{
			if (value == null)
				throw new ArgumentNullException(name);
		}

		public static void ArgumentNotNullOrEmpty(string value, string name)
		{
			ArgumentNotNull(value, name);
			if (value.Length == 0)
				throw new ArgumentException("The value can not be empty.", name);
		}
	}
}
