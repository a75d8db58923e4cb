using Devart.Shell.Common;

namespace StartPage.ViewModels
{
	/// <summary>
	/// The news line of the start page.
	/// </summary>
	internal class RssListViewModel : ViewModelBase
	{
		private string rssString;

		public string RssString
		{
			get { return rssString; }
			set { rssString = value; OnPropertyChanged("RssString"); }
		}
	}
}
