// Stand-in for the DevExpress WinForms suite: XtraBars, continued. A check item: its buttons show its
// caption and whether it is checked; a click checks or unchecks it.
namespace DevExpress.XtraBars
{
	public enum CheckBoxVisibility { None, BeforeText, AfterText }

	public class BarCheckItem : BarItem
	{
		private bool isChecked;

		/// <summary>Raised when Checked changes, by a click or by the program.</summary>
		public event ItemClickEventHandler CheckedChanged;

		public CheckBoxVisibility CheckBoxVisibility { get; set; }

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (isChecked == value) return;
				isChecked = value;
				UpdateLinks();
				CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
			}
		}

		internal override void Update(BarItemLink link)
		{
			base.Update(link);
			link.Button.Checked = isChecked;
			if (CheckBoxVisibility != CheckBoxVisibility.None)
			{
				link.Button.Text = Caption;
				link.Button.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			}
		}

		internal override void RaiseItemClick(BarItemLink link)
		{
			base.RaiseItemClick(link);
			Checked = !Checked;
		}
	}
}
