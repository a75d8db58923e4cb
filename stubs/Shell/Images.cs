// Stand-in for the maker's IDE shell framework (Devart.Shell): the shell's image set. The program
// ships no art: every image id maps to a blank 16x16 placeholder in one image list.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell
{
	public enum SkinColors
	{
		Default,
		GridColumnBackColor,
		WindowBackColor,
		DisabledDataColor,
		GroupSeparator0BackColor,
		HyperlinkTextColor,
		TSC_ToolBarBackground,
		TSC_ToolBarText,
		TSC_DocumentBackground,
		TSC_DocumentText,
		BorderLineColor,
		TextControlBackColor,
		TextControlForeColor,
		ContentAreaBackColor,
		TaskAreaBackColor,
		ToolstripPanelColor
	}

	public enum VisualStyle
	{
		Default,
		VisualStudio2010,
		VisualStudio2012Light,
		VisualStudio2012Dark,
		VisualStudio2013,
		VS2013Light,
		VS2013Blue,
		VS2013Dark,
		Office2013,
		DevExpress2012blue,
		DevExpress2012black,
		DevExpress2012white,
		DevExpress2013,
		UseSystemStyle
	}

	/// <summary>The shell's skin: its style and colours.</summary>
	public interface IVisualStyleService
	{
		VisualStyle Style { get; }
		Color GetColor(SkinColors color);
	}

	/// <summary>The shell's only skin: the default style, in the system's colours.</summary>
	internal sealed class VisualStyleService : IVisualStyleService
	{
		public VisualStyle Style
		{
			get { return VisualStyle.Default; }
		}

		public Color GetColor(SkinColors color)
		{
			switch (color)
			{
				case SkinColors.TSC_ToolBarBackground:
				case SkinColors.ToolstripPanelColor:
				case SkinColors.GroupSeparator0BackColor:
					return SystemColors.Control;
				case SkinColors.TSC_ToolBarText:
				case SkinColors.TSC_DocumentText:
				case SkinColors.TextControlForeColor:
				case SkinColors.TaskAreaBackColor:
					return SystemColors.ControlText;
				case SkinColors.BorderLineColor:
					return SystemColors.ControlDark;
				case SkinColors.HyperlinkTextColor:
					return SystemColors.HotTrack;
				case SkinColors.DisabledDataColor:
					return SystemColors.GrayText;
				default:
					return SystemColors.Window;
			}
		}
	}

	/// <summary>Images by id, in an image list.</summary>
	public interface IImageRepository
	{
		ImageList ImageList { get; }
		/// <summary>The index in ImageList of the image with the id.</summary>
		int GetImageIndex(int imageId);
		Image GetImage(int imageId);
		/// <summary>The XAML drawing of the image with the id.</summary>
		string GetXaml(int imageId, SkinColors colors);
	}

	internal sealed class ImageService : IImageRepository
	{
		private const string BlankXaml = "<Canvas xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" Width=\"16\" Height=\"16\" />";
		private readonly Dictionary<int, int> indexes = new Dictionary<int, int>();
		private readonly ImageList imageList = new ImageList { ImageSize = new Size(16, 16) };

		public ImageList ImageList
		{
			get { return imageList; }
		}

		public int GetImageIndex(int imageId)
		{
			int index;
			if (!indexes.TryGetValue(imageId, out index))
			{
				imageList.Images.Add(new Bitmap(16, 16));
				indexes.Add(imageId, index = imageList.Images.Count - 1);
			}
			return index;
		}

		public Image GetImage(int imageId)
		{
			return imageList.Images[GetImageIndex(imageId)];
		}

		public string GetXaml(int imageId, SkinColors colors)
		{
			return BlankXaml;
		}
	}
}
