// Stand-in for the DevExpress WinForms suite: XtraTab, a tab control whose pages can be hidden, whose
// page headers can be hidden, and whose page changes a handler can cancel.
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab
{
	public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

	public class TabPageChangingEventArgs : CancelEventArgs
	{
		public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page)
		{
			PrevPage = prevPage;
			Page = page;
		}

		public XtraTabPage PrevPage { get; private set; }
		public XtraTabPage Page { get; private set; }
	}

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
		private DefaultBoolean showTabHeader = DefaultBoolean.Default;

		/// <summary>Raised before the selected page changes; a handler may cancel the change.</summary>
		public event TabPageChangingEventHandler SelectedPageChanging;

		/// <summary>Held only: the pages are drawn the system's way.</summary>
		public BorderStyles BorderStyle { get; set; }
		public BorderStyles BorderStylePage { get; set; }
		public string PaintStyleName { get; set; }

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

		/// <summary>False hides the page headers (for good): the pages change only from code.</summary>
		public DefaultBoolean ShowTabHeader
		{
			get { return showTabHeader; }
			set
			{
				showTabHeader = value;
				if (value != DefaultBoolean.False)
					return;
				Appearance = TabAppearance.FlatButtons;
				ItemSize = new Size(0, 1);
				SizeMode = TabSizeMode.Fixed;
			}
		}

		protected override void OnSelecting(TabControlCancelEventArgs e)
		{
			base.OnSelecting(e);
			var args = new TabPageChangingEventArgs(SelectedTabPage, e.TabPage as XtraTabPage);
			SelectedPageChanging?.Invoke(this, args);
			e.Cancel |= args.Cancel;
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
