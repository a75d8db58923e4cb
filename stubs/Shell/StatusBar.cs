// Stand-in for the maker's IDE shell framework (Devart.Shell): the main window's status bar, and
// the visual style that the shell paints with.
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

	public enum VisualStyle
	{
		UseSystemStyle,
		Office2013,
		VS2013Light,
		VS2013Blue,
		VS2013Dark,
		DevExpress2012blue,
		DevExpress2012black,
		DevExpress2012white,
		DevExpress2013
	}

	public interface IVisualStyleService
	{
		VisualStyle Style { get; }
	}

	/// <summary>The stand-in paints with the system's style.</summary>
	internal sealed class VisualStyleService : IVisualStyleService
	{
		public VisualStyle Style
		{
			get { return VisualStyle.UseSystemStyle; }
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
