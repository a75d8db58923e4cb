// Stand-in for the maker's IDE shell framework (Devart.Shell): the types of the program that the
// shell can load. Types built on a framework that isn't there (WPF under Mono) are passed over.
using System;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
	internal static class AssemblyTypes
	{
		public static Type[] Of(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null).ToArray();
			}
		}
	}
}
