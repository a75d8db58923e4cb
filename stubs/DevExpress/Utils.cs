// Stand-in for the DevExpress WinForms suite: DevExpress.Utils (vector images, appearances and the
// graphics cache that custom-draw handlers paint through).
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Svg
{
	/// <summary>A vector image; nothing here renders SVG, so it holds only its source.</summary>
	public class SvgImage
	{
		public SvgImage(System.IO.Stream stream)
		{
			using (var reader = new System.IO.StreamReader(stream))
				Source = reader.ReadToEnd();
		}

		public string Source { get; private set; }
	}
}

namespace DevExpress.Utils.Drawing
{
	/// <summary>The graphics a custom-draw handler paints on.</summary>
	public class GraphicsCache
	{
		public GraphicsCache(Graphics graphics) { Graphics = graphics; }

		public Graphics Graphics { get; private set; }
	}
}

namespace DevExpress.Utils
{
	public enum HorzAlignment { Default, Near, Center, Far }

	public enum VertAlignment { Default, Top, Center, Bottom }

	public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

	public class TextOptions
	{
		public HorzAlignment HAlignment { get; set; }
		public VertAlignment VAlignment { get; set; }
		public Trimming Trimming { get; set; }
	}

	public class AppearanceOptions
	{
		public bool UseBackColor { get; set; }
		public bool UseFont { get; set; }
		public bool UseTextOptions { get; set; }
		public bool UseImage { get; set; }
	}

	/// <summary>Colours, font and text layout of a painted element.</summary>
	public class AppearanceObject
	{
		private Font font;

		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public Font Font { get { return font ?? Control.DefaultFont; } set { font = value; } }
		public TextOptions TextOptions { get; } = new TextOptions();
		public Image Image { get; set; }

		public Brush GetForeBrush(Drawing.GraphicsCache cache)
		{
			return new SolidBrush(ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor);
		}
		/// <summary>Held only: which settings the painter uses.</summary>
		public AppearanceOptions Options { get; } = new AppearanceOptions();

		/// <summary>Draws one line of text in the bounds with this font, colour, alignment and trimming.</summary>
		public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds)
		{
			using (var format = new StringFormat(StringFormatFlags.NoWrap))
			using (var brush = new SolidBrush(ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor))
			{
				format.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
				format.LineAlignment = TextOptions.VAlignment == VertAlignment.Center ? StringAlignment.Center : TextOptions.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Near;
				format.Trimming = TextOptions.Trimming == Trimming.Default ? StringTrimming.None : (StringTrimming)(TextOptions.Trimming - 1);
				cache.Graphics.DrawString(text, Font, brush, bounds, format);
			}
		}
	}
}
