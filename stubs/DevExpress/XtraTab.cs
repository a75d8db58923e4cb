// Stand-in for the DevExpress WinForms suite: XtraTab, a tab control whose pages can be hidden.
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
	public class XtraTabPage : TabPage
	{
		private bool pageVisible = true;

		/// <summary>A hidden page is taken off its tab control.</summary>
		public bool PageVisible
		{
			get { return pageVisible; }
			set
			{
				pageVisible = value;
				var owner = Parent as XtraTabControl;
				if (!value && owner != null)
					owner.TabPages.Remove(this);
			}
		}
	}

	/// <summary>A tab control; pages added hidden are taken off when it ends initializing.</summary>
	public class XtraTabControl : TabControl, ISupportInitialize
	{
		public DefaultBoolean MultiLine
		{
			get { return Multiline ? DefaultBoolean.True : DefaultBoolean.False; }
			set { Multiline = value == DefaultBoolean.True; }
		}

		public XtraTabPage SelectedTabPage
		{
			get { return SelectedTab as XtraTabPage; }
			set
			{
				if (TabPages.Contains(value))
					SelectedTab = value;
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			foreach (XtraTabPage page in TabPages.OfType<XtraTabPage>().Where(p => !p.PageVisible).ToList())
				TabPages.Remove(page);
		}
	}
}
