using System;
using System.IO;
using System.Reflection;

namespace Startup
{
	/// <summary>
	/// Resolves the assemblies that the program loads from its own folder.
	/// </summary>
	internal static class AssemblyResolver
	{
		public static Assembly Resolve(Assembly assembly)
		{
			string folder = Path.GetDirectoryName(assembly.Location);
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
			{
				string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
				return File.Exists(path) ? Assembly.LoadFrom(path) : null;
			};
			return assembly;
		}
	}
}
