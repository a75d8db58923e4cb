using System.Collections;
using System.Windows.Media;

namespace Devart.SytaTor.StartPage
{
	/// <summary>
	/// A page of the start page: its header and the commands it lists.
	/// </summary>
	internal class TabGroupInfo
	{
		public string Name { get; set; }

		public string Caption { get; set; }

		public ImageSource Image { get; set; }

		public ImageSource ImageHot { get; set; }

		public IEnumerable CommandViewModels { get; set; }
	}
}
