using System.Windows;
using Devart.Shell.Common;

namespace j5RT7bblv5F0XUwNDn
{
	/// <summary>
	/// A pinned item of the start page.
	/// </summary>
	internal class GroupItem : ViewModelBase
	{
		private FrameworkElement image;

		public FrameworkElement Image
		{
			get { return image; }
			set { image = value; OnPropertyChanged("Image"); }
		}
	}
}
