// Stand-in for the DevExpress WinForms suite: the progress bar editor that a bar edit item shows.

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemProgressBar : RepositoryItem
	{
		public int Minimum { get; set; }
		public int Maximum { get; set; } = 100;
		public int Step { get; set; } = 1;
	}
}
