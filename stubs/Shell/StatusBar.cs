// Stand-in for the maker's IDE shell framework (Devart.Shell): the main window's status bar.
using System.Windows.Forms;

namespace Devart.Shell
{
	public interface IStatusBarService
	{
		void SetText(string text);
		void Clear();
	}

	internal sealed class StatusBarService : IStatusBarService
	{
		private readonly ToolStripStatusLabel label = new ToolStripStatusLabel();

		public StatusBarService()
		{
			Strip = new StatusStrip { Name = "statusBar" };
			Strip.Items.Add(label);
		}

		/// <summary>The strip the main window shows.</summary>
		public StatusStrip Strip { get; private set; }

		public void SetText(string text)
		{
			label.Text = text;
		}

		public void Clear()
		{
			label.Text = string.Empty;
		}
	}

	public static class EnumExtensions
	{
		public static bool IsOneOf<T>(this T value, params T[] values)
		{
			return System.Array.IndexOf(values, value) >= 0;
		}
	}
}
