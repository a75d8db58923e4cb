// Stand-in for the DevExpress WinForms suite: DevExpress.Utils.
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
