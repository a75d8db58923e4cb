// Stand-in for the maker's common library: argument checks (Devart.Guard).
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
	}
}
