// Stand-in for the DevExpress WinForms suite: XtraEditors' text box, combo box and group box. The
// prompt shown in an empty editor is held only.
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemTextEdit : RepositoryItem
	{
		public string NullValuePrompt { get; set; }
		public bool NullValuePromptShowForEmptyValue { get; set; }
	}
}

namespace DevExpress.XtraEditors
{
	public class TextEdit : TextBox, ISupportInitialize
	{
		public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

		public object EditValue
		{
			get { return Text; }
			set { Text = value == null ? string.Empty : value.ToString(); }
		}

		public void BeginInit() { }

		public void EndInit() { }
	}

	/// <summary>A combo box whose list is its Properties' items, taken when it drops down or an item is selected.</summary>
	public class ComboBoxEdit : ComboBox, ISupportInitialize
	{
		public RepositoryItemComboBox Properties { get; } = new RepositoryItemComboBox();

		public new int SelectedIndex
		{
			get { return base.SelectedIndex; }
			set
			{
				TakeItems();
				base.SelectedIndex = value;
			}
		}

		protected override void OnDropDown(System.EventArgs e)
		{
			TakeItems();
			base.OnDropDown(e);
		}

		private void TakeItems()
		{
			if (Items.Cast<object>().SequenceEqual(Properties.Items))
				return;
			string text = Text;
			Items.Clear();
			Items.AddRange(Properties.Items.ToArray());
			Text = text;
		}

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class GroupControl : GroupBox, ISupportInitialize
	{
		public void BeginInit() { }

		public void EndInit() { }
	}
}
