// Stand-in for the maker's IDE shell framework (Devart.Shell): the shell object, the IDE kinds,
// modules and the product information that the shell is started with; and for the embedded
// browser runtime (Devart.Cef.Runtime), which has no browser here.
using System;
using System.Drawing;
using System.Globalization;

namespace Devart.Shell
{
	public enum IdeType
	{
		Devart,
		SqlStudio,
		SytaTorStudio,
		SqlDocumentor,
		SqlServerManagementStudio,
		VisualStudio
	}

	/// <summary>The IDE is about to close; a handler may cancel it.</summary>
	public delegate void IdeClosingEventHandler(ref bool cancel);

	public interface IShell
	{
		IProductInfo ProductInfo { get; }
		IdeType IdeType { get; }
		/// <summary>The folder where the shell keeps the user's settings.</summary>
		string ConfigFolder { get; }
		CultureInfo LocaleInfo { get; }
		string GetRegistryRoot();
		/// <summary>The key of the product's settings under the hive.</summary>
		string GetRegistryRoot(Microsoft.Win32.RegistryHive hive);
		event IdeClosingEventHandler IdeClosing;
	}

	/// <summary>A part of the program that the shell loads, attaches and lets set up its UI.</summary>
	public interface IModule
	{
		void Attach();
		void Detach();
		IToolWindowControl CreateToolWindowControl(Guid windowId);
		object GetService(Guid serviceId);
		void SetupUI();
	}

	/// <summary>Names a module by id.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ModuleAttribute : Attribute
	{
		public ModuleAttribute(string id, bool isShell)
		{
			Id = new Guid(id);
			IsShell = isShell;
		}

		public Guid Id { get; private set; }
		public bool IsShell { get; private set; }
	}

	public interface IModuleService
	{
		bool IsModuleRegistered(Guid id);
		IModule LoadModule(Guid id);
		/// <summary>The service with the id that one of the modules gives, or null.</summary>
		object GetModuleService(Guid serviceId);
	}

	public enum ProductImage
	{
		Logo,
		LogoFull,
		About
	}

	/// <summary>Named properties that an object may support.</summary>
	public interface IPropertyProvider
	{
		bool IsPropertySupported(string name);
		object GetProperty(string name);
		void SetProperty(string name, object value);
	}

	public static class PropertyProviderExtensions
	{
		/// <summary>A property that takes arguments; the properties here take none.</summary>
		public static object GetProperty(this IPropertyProvider provider, string name, params object[] args)
		{
			return provider.GetProperty(name);
		}
	}

	/// <summary>What the shell knows of the licence of the product.</summary>
	public interface ILicenseInfo
	{
	}

	public interface IProductInfo
	{
		string GetString(string name);
		Version Version { get; }
		Icon Icon { get; }
		Image GetImage(ProductImage kind, double width, double height);
		ILicenseInfo LicenseInfo { get; }
	}

	/// <summary>Base of the product information that a product hands to the shell.</summary>
	public abstract class ProductInfo : IProductInfo
	{
		/// <summary>The id of the SQL Server data provider.</summary>
		public static readonly Guid SqlServer = new Guid("AA8AFE9C-7D62-4564-B477-C12E62E0F440");
		/// <summary>The key of the product's IoC container among the shell's containers.</summary>
		public static readonly Guid ContainerKey = SqlServer;

		private Icon icon;
		private ILicenseInfo licenseInfo;

		public abstract string GetString(string name);

		/// <summary>The version of the product: that of the assembly defining the product information.</summary>
		public virtual Version Version
		{
			get { return GetType().Assembly.GetName().Version; }
		}

		public Icon Icon
		{
			get { return icon ?? (icon = LoadIcon()); }
		}

		public ILicenseInfo LicenseInfo
		{
			get { return licenseInfo ?? (licenseInfo = CreateLicenseInfo()); }
		}

		protected virtual Icon LoadIcon()
		{
			return null;
		}

		public virtual DevExpress.Utils.Svg.SvgImage GetLogo()
		{
			return null;
		}

		public virtual Image GetImage(ProductImage kind, double width, double height)
		{
			return GetImage(kind);
		}

		public virtual Image GetImage(ProductImage kind)
		{
			return null;
		}

		protected virtual ILicenseInfo CreateLicenseInfo()
		{
			return null;
		}
	}
}

namespace Devart.Shell.Common
{
	/// <summary>Writes the shell's trace.</summary>
	public static class Tracer
	{
		public static void WriteLine(string message)
		{
			System.Diagnostics.Trace.WriteLine(message);
		}

		public static void WriteInfoLine(string format, params object[] args)
		{
			System.Diagnostics.Trace.WriteLine(args.Length == 0 ? format : string.Format(format, args));
		}

		public static void WriteErrorLine(string message)
		{
			System.Diagnostics.Trace.TraceError(message);
		}

		public static void WriteException(Exception exception)
		{
			System.Diagnostics.Trace.TraceError(exception.ToString());
		}
	}
}

namespace Devart.Cef
{
	/// <summary>
	/// Stand-in for the embedded browser runtime: no browser is embedded here, so a process is a
	/// browser subprocess only when started as one (--type=...), and then it has nothing to run.
	/// </summary>
	public static class Runtime
	{
		public static bool RunLoop(System.Reflection.Assembly assembly)
		{
			return Array.Exists(Environment.GetCommandLineArgs(), a => a.StartsWith("--type=", StringComparison.Ordinal));
		}
	}
}
