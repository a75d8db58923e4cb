// Stand-in for the maker's IDE shell framework (Devart.Shell): services that the parts look up and
// that this shell does not provide (ServiceManager.GetService returns null for them), and the
// shell's own texts.
using System;
using System.Drawing;

namespace Devart.Shell
{
	/// <summary>The files opened lately.</summary>
	public interface IRecentFilesService
	{
		string[] RecentFiles { get; }
		event EventHandler Changed;
	}

	/// <summary>Images of the connection categories of a provider.</summary>
	public interface ICategoryImageProvider
	{
		Image GetImage(Guid categoryId);
	}

	/// <summary>The connection categories.</summary>
	public interface ICategoryService
	{
		ICategoryImageProvider GetCategoryImageProvider(Guid provider);
	}

	public static class ShellSR
	{
		public static string UserSettings_WindowLayoutsCaption { get { return "Window layouts"; } }
		public static string UserSettings_WindowLayoutsDescription { get { return "The layout of the tool windows."; } }
	}
}
