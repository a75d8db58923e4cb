using System.Windows;
using Devart.Shell.Common;

namespace StartPage.ViewModels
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
