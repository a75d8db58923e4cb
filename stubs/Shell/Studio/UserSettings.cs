// Stand-in for the maker's IDE shell framework (Devart.Shell): user settings that the program
// exports through MEF (e.g. the window layout), which the shell can reset.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
	public interface IUserSettings
	{
		bool Reset();
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class UserSettingsOptionAttribute : Attribute
	{
		public UserSettingsOptionAttribute(string id)
		{
			Id = id;
		}

		public string Id { get; private set; }
		public string Category { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Type Resource { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class GeneralUserSettingsCategoryAttribute : Attribute
	{
	}

	internal static class UserSettings
	{
		public static IEnumerable<IUserSettings> Load(Assembly assembly)
		{
			using (var container = new CompositionContainer(new TypeCatalog(AssemblyTypes.Of(assembly).Where(t => t.IsDefined(typeof(ExportAttribute), false)))))
				return container.GetExportedValues<IUserSettings>().ToList();
		}
	}
}

namespace Devart.Shell.Studio
{
	/// <summary>The window layout setting: resetting it closes the tool windows.</summary>
	public class StudioWindowsUserSettingsController : IUserSettings
	{
		public bool Reset()
		{
			return ResetWindowsLayout();
		}

		protected virtual bool ResetWindowsLayout()
		{
			return ServiceManager.Windows.ResetLayout();
		}
	}
}
