// Stand-in for the DevExpress WinForms suite: XtraTab, a tab control over the WinForms TabControl.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
	public class XtraTabPage : TabPage
	{
	}

	public class XtraTabControl : TabControl
	{
		/// <summary>Held only: the tab headers always show, as they are the way to the pages.</summary>
		public DefaultBoolean ShowTabHeader { get; set; }

		public XtraTabPage SelectedTabPage
		{
			get { return (XtraTabPage)SelectedTab; }
			set { SelectedTab = value; }
		}
	}
}
