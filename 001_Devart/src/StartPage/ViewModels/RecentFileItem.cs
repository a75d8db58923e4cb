using System.Windows;
using Devart.Shell.Common;

namespace StartPage.ViewModels
{
	/// <summary>
	/// A recent file as the start page lists it.
	/// </summary>
	internal class RecentFileItem : ViewModelBase
	{
		private FrameworkElement image;

		public string FilePath { get; set; }

		public string Name { get; set; }

		public FrameworkElement Image
		{
			get { return image; }
			set { image = value; OnPropertyChanged("Image"); }
		}

		/// <summary>
		/// Gets the name of the template that shows the item.
		/// </summary>
		public string Template { get; private set; }

		/// <summary>
		/// Gets the key of the item in its list, e.g. "not_pinned_0".
		/// </summary>
		public string Key { get; private set; }

		public void SetTemplate(string template)
		{
			Template = template;
		}

		public void SetKey(string key)
		{
			Key = key;
		}
	}
}
