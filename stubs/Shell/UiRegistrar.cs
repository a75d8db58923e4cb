// Stand-in for the maker's IDE shell framework (Devart.Shell.Utils): the registration of a module's
// user interface from its description (the embedded resource "<module guid>.ui.xml" of the
// module's assembly): the commands it adds (name, group, text, image) and the bar controls that
// place them (command, group, bar, order); and the screen's font size.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Devart.Shell.Utils
{
	public static class UiRegistrar
	{
		/// <summary>Adds the commands and places them as the module's description says.</summary>
		public static void Register(Guid moduleId)
		{
			IModule module = ServiceManager.Modules.LoadModule(moduleId);
			if (module == null)
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "No module '{0}' is loaded.", moduleId), "moduleId");
			Assembly assembly = module.GetType().Assembly;
			string name = moduleId.ToString("D").ToUpperInvariant() + ".ui.xml";
			string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
			if (resource == null)
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The module '{0}' has no user interface description.", moduleId));
			XDocument description;
			using (Stream stream = assembly.GetManifestResourceStream(resource))
				description = XDocument.Load(stream);
			foreach (XElement command in description.Root.Elements("Command"))
			{
				// The groups of its commands are the module's: it is asked first for them.
				ServiceManager.Commands.RegisterCommandGroup((string)command.Attribute("Group"), moduleId);
				ServiceManager.Commands.AddCommand((string)command.Attribute("Name"), (string)command.Attribute("Group"), (string)command.Attribute("Category"),
					(string)command.Attribute("Text"), (string)command.Attribute("ToolTip"), (int?)command.Attribute("Image") ?? -1);
			}
			foreach (XElement control in description.Root.Elements("BarControl"))
				ServiceManager.CommandBars.AddBarControl(CommandBarControlType.Menu, (string)control.Attribute("Command"), (string)control.Attribute("Group"),
					(string)control.Attribute("Bar"), (int)control.Attribute("Order"));
		}
	}

	public static class WinUtils
	{
		/// <summary>True when the screen shows text larger than 96 dots an inch.</summary>
		public static bool SystemHasLargeFonts
		{
			get
			{
				using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
					return graphics.DpiY > 96;
			}
		}
	}
}
