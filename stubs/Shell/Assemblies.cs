// Stand-in for the maker's IDE shell framework (Devart.Shell): the types of the program that the
// shell can load. Types built on a framework that isn't there (WPF under Mono) are passed over.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
	internal static class AssemblyTypes
	{
		private static readonly Dictionary<Assembly, Type[]> loadable = new Dictionary<Assembly, Type[]>();

		public static Type[] Of(Assembly assembly)
		{
			lock (loadable)
			{
				Type[] types;
				if (!loadable.TryGetValue(assembly, out types))
				{
					try
					{
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types.Where(t => t != null).ToArray();
					}
					loadable[assembly] = types = types.Where(Loads).ToArray();
				}
				return types;
			}
		}

		/// <summary>Whether the runtime can load the type, fields and bases included.</summary>
		private static bool Loads(Type type)
		{
			try
			{
				typeof(IDisposable).IsAssignableFrom(type);
				return true;
			}
			catch (TypeLoadException)
			{
				return false;
			}
			catch (System.IO.FileNotFoundException)
			{
				return false;
			}
		}
	}
}
