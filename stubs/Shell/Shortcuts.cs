// Stand-in for the maker's IDE shell framework (Devart.Shell): keyboard shortcut schemes. A scheme
// is a class marked [ShortcutScheme] whose stream lists shortcuts as XML:
// <Scheme><Shortcut Group="Standard" Command="Exit" Keys="Alt+F4" /></Scheme>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Devart.Shell
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ShortcutSchemeAttribute : Attribute
	{
		public ShortcutSchemeAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	public interface IShortcutSchemeComponent
	{
		Stream GetScheme();
	}

	public interface IShortcutService
	{
		IEnumerable<string> Schemes { get; }
		string CurrentScheme { get; }
		/// <summary>The keys of a command, Keys.None when it has none.</summary>
		Keys GetShortcut(string group, string name);
		void ApplyScheme(string name);
		event EventHandler Changed;
	}

	internal sealed class ShortcutService : IShortcutService
	{
		private readonly Dictionary<string, Type> schemes;
		private readonly Dictionary<(string Group, string Name), Keys> shortcuts = new Dictionary<(string Group, string Name), Keys>();

		public ShortcutService(Assembly assembly)
		{
			schemes = AssemblyTypes.Of(assembly)
				.Where(t => typeof(IShortcutSchemeComponent).IsAssignableFrom(t) && t.IsDefined(typeof(ShortcutSchemeAttribute), false))
				.ToDictionary(t => ((ShortcutSchemeAttribute)t.GetCustomAttributes(typeof(ShortcutSchemeAttribute), false)[0]).Name, StringComparer.OrdinalIgnoreCase);
		}

		public event EventHandler Changed;

		public IEnumerable<string> Schemes
		{
			get { return schemes.Keys.OrderBy(n => n); }
		}

		public string CurrentScheme { get; private set; }

		public Keys GetShortcut(string group, string name)
		{
			Keys keys;
			return shortcuts.TryGetValue((group, name), out keys) ? keys : Keys.None;
		}

		public void ApplyScheme(string name)
		{
			Type type;
			if (!schemes.TryGetValue(name, out type))
				throw new ArgumentException(string.Format("The shortcut scheme '{0}' does not exist.", name), "name");
			var component = (IShortcutSchemeComponent)Activator.CreateInstance(type, true);
			using (Stream stream = component.GetScheme())
			{
				if (stream == null)
					throw new InvalidOperationException(string.Format("The shortcut scheme '{0}' has no data.", name));
				var converter = new KeysConverter();
				shortcuts.Clear();
				foreach (XElement shortcut in XDocument.Load(stream).Root.Elements("Shortcut"))
					shortcuts[((string)shortcut.Attribute("Group"), (string)shortcut.Attribute("Command"))] = (Keys)converter.ConvertFromInvariantString((string)shortcut.Attribute("Keys"));
			}
			CurrentScheme = schemes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
			EventHandler handler = Changed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}

namespace Devart.Shell.Common.Utils
{
	public static class AssemblyUtils
	{
		/// <summary>A manifest resource of the assembly whose name ends with the given name, or null.</summary>
		public static Stream FindResource(Assembly assembly, string name)
		{
			string found = assembly.GetManifestResourceNames().FirstOrDefault(n => n == name || n.EndsWith("." + name, StringComparison.Ordinal));
			return found == null ? null : assembly.GetManifestResourceStream(found);
		}
	}
}
