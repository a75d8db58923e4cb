/*
 * Supplies the embedded SQL scripts and the version checks used to install the tSQLt framework on
 * SQL Server and to tell whether a server can host it. The scripts are read from a satellite
 * resources assembly next to the current one, which is loaded on first use. Compatibility data
 * comes from an XML resource in the current assembly. Both are cached in static fields that are
 * never reset. The static constructor must set currentAssemblyInfo first, because both lazy paths
 * build their file or resource names from it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Resources;
using System.Windows.Forms;

using Devart.Shell;
using Devart.SytaTor.Data;

namespace Devart.SytaTor.TestSupport.SqlServer { 
	internal static class FrameworkUtils {
		/// <summary>
		/// Null until GetAssemblyInfo loads the resources assembly for the first script request.
		/// </summary>
		private static AssemblyInfo resourceAssemblyInfo;
		private static AssemblyInfo currentAssemblyInfo;
		/// <summary>
		/// Built once by GetCompatibility from SupportData.xml on the first use of FrameworkVersion
		/// or IsVersionСompatible.
		/// </summary>
		private static VersionsCompatibility compatibility;

		static FrameworkUtils() {
			currentAssemblyInfo = new AssemblyInfo(typeof(FrameworkUtils).Assembly);
		}

		public static Version FrameworkVersion {
			get { return GetCompatibility().FrameworkVersion; }
		}

		/// <summary>
		/// An exact match with the framework version returns true at once; any other version is
		/// judged by the loaded compatibility data.
		/// </summary>
		public static bool IsVersionСompatible(Version version) {
			if (FrameworkVersion == version) {
				return true;
			}

			return GetCompatibility().IsCompatible(version);
		}

		public static bool IsSupportedConnection(IDataConnectionSupport connection) {
			if (connection == null) {
				return false;
			}

			// When server information is missing or incomplete and the connection is closed, it is
			// opened and closed once to populate that information. An already open connection is
			// used as is. An exception from Open still propagates, after Close has run.
			if (connection.ServerInformation == null || connection.ServerInformation.ServerVersionNumber <= 0 || String.IsNullOrEmpty(connection.ServerInformation.ServerVersion)) {
				if (!connection.IsOpen) {
					try {
						connection.Open();
					} finally {
						connection.Close();
					}
				}
			}

			// Supported only when the version number is at least 9003027 and the IsSqlAzure
			// property, cast directly to bool, is false.
			return connection.ServerInformation != null && (connection.ServerInformation.ServerVersionNumber >= 9003027) && !(bool)connection.ServerInformation.GetProperty("IsSqlAzure");
		}

		public static Stream GetFrameworkScript() {
			AssemblyInfo info = GetAssemblyInfo();
			return GetResourceStream(info, "tSQLt.sql");
		}

		/// <summary>
		/// ExampleHeader.sql is used as a composite format string with the database name as {0}, so
		/// any literal braces in it must be doubled. The result is the UTF-8 header followed by the
		/// raw bytes of Example.sql, rewound to position 0 and owned by the caller.
		/// </summary>
		public static Stream GetSampleDatabaseScript(string validatedDatabaseName) {
			string preconfiguration = string.Empty;
			AssemblyInfo info = GetAssemblyInfo();
			using (Stream stream = GetResourceStream(info, "ExampleHeader.sql")) {
				preconfiguration = string.Format(new StreamReader(stream).ReadToEnd(), validatedDatabaseName);
			}

			MemoryStream memoryStream = new MemoryStream();

			byte[] bytes = Encoding.UTF8.GetBytes(preconfiguration);
			memoryStream.Write(bytes, 0, bytes.Length);

			using (Stream stream = GetResourceStream(info, "Example.sql")) {
				bytes = new BinaryReader(stream).ReadBytes((int)stream.Length);
				memoryStream.Write(bytes, 0, bytes.Length);
			}

			memoryStream.Position = 0;
			return memoryStream;
		}

		public static Stream GetUninstallScript() {
			AssemblyInfo info = GetAssemblyInfo();
			return GetResourceStream(info, "Uninstall.sql");
		}

		private static Stream GetSupportDataFile() {
			return GetResourceStream(currentAssemblyInfo, "SupportData.xml");
		}

		private static AssemblyInfo GetAssemblyInfo() {
			if (resourceAssemblyInfo == null) {
				// For a current assembly dir\Foo.r3.dll, RealName is Foo and Revision is 3, which
				// gives dir\Foo.Resources.r3.dll. Without a revision suffix the name is
				// dir\Foo.Resources.dll.
				string location = Path.Combine(currentAssemblyInfo.Directory,
					string.Format("{0}.Resources{1}.dll", currentAssemblyInfo.RealName, currentAssemblyInfo.Revision == -1 ? string.Empty : ".r" + currentAssemblyInfo.Revision));
				resourceAssemblyInfo = new AssemblyInfo(Assembly.LoadFile(location));
			}

			return resourceAssemblyInfo;
		}

		private static VersionsCompatibility GetCompatibility() {
			if (compatibility == null) {
				compatibility = new VersionsCompatibility();
				compatibility.LoadFromStream(GetSupportDataFile());
			}

			return compatibility;
		}

		private static Stream GetResourceStream(AssemblyInfo info, string resourceName) {
			return info.GetResourceStream(resourceName);
		}

		/// <summary>
		/// Wraps an assembly and splits its file path into directory, base name and optional
		/// revision.
		/// </summary>
		private class AssemblyInfo {
			private Assembly assembly;

			public AssemblyInfo(Assembly assembly) {
				this.assembly = assembly;
				// Only a single-digit revision suffix is recognised. For "X.r12.dll" the suffix
				// does not match, so RealName becomes "X.r12". Either separator and a .dll or .exe.
				Match match = Regex.Match(assembly.Location, @"[\\/]([^\\/]*?)(\.r(\d))?\.(?:dll|exe)$");

				RealName = match.Groups[1].Value;
				Directory = Path.GetDirectoryName(assembly.Location);
				if (!string.IsNullOrEmpty(match.Groups[3].Value)) {
					Revision = int.Parse(match.Groups[3].Value);
				} else {
					Revision = -1;
				}
			}

			public int Revision { get; private set; }

			public string RealName { get; private set; }

			public string Directory { get; private set; }

			public Stream GetResourceStream(string resource) {
				// Manifest resource names are RealName plus the file name, so assembly Foo yields
				// Foo.tSQLt.sql.
				return assembly.GetManifestResourceStream(string.Format("{0}.{1}", RealName, resource));
			}
		}
	}
}
