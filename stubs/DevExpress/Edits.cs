// Stand-in for the DevExpress WinForms suite: XtraEditors' button, check box and combo box
// editor (the repository item that a tree list column edits with), and the small types they take.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.Utils
{
	public enum DefaultBoolean { Default, True, False }

	public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

	public class HyperlinkClickEventArgs : EventArgs
	{
		public HyperlinkClickEventArgs(string link)
		{
			Link = link;
		}

		public string Link { get; private set; }
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum TextEditStyles { Standard, DisableTextEditor }

	public enum BorderStyles { Default, NoBorder }

	/// <summary>A button of an editor; held only: the combo box shows its own.</summary>
	public class EditorButton
	{
		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
		}

		public ButtonPredefines Kind { get; private set; }
	}
}

namespace DevExpress.XtraEditors
{
	public class SimpleButton : Button
	{
	}

	/// <summary>A check box; while it is initializing (BeginInit … EndInit) it raises no CheckStateChanged.</summary>
	public class CheckEdit : CheckBox, ISupportInitialize
	{
		private int initializing;

		public CheckEdit()
		{
			Properties = new Repository.RepositoryItemCheckEdit(this);
		}

		public Repository.RepositoryItemCheckEdit Properties { get; private set; }

		public void BeginInit()
		{
			initializing++;
		}

		public void EndInit()
		{
			initializing--;
		}

		protected override void OnCheckStateChanged(EventArgs e)
		{
			if (initializing == 0)
				base.OnCheckStateChanged(e);
		}
	}
}

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>The settings of an editor; in a grid column it gives the text that the cells show.</summary>
	public class RepositoryItem : ISupportInitialize
	{
		public string Name { get; set; }
		public bool AutoHeight { get; set; }

		/// <summary>The text a cell of the value shows.</summary>
		public virtual string GetDisplayText(object value)
		{
			return Convert.ToString(value);
		}

		public event EventHandler EditValueChanged;

		internal void OnEditValueChanged(object editor)
		{
			EditValueChanged?.Invoke(editor, EventArgs.Empty);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	/// <summary>The settings of a check box; in a grid column, a click on a cell toggles its value.</summary>
	public class RepositoryItemCheckEdit : RepositoryItem
	{
		private readonly CheckEdit owner;
		private bool autoWidth;
		private string caption;

		public RepositoryItemCheckEdit()
		{
		}

		internal RepositoryItemCheckEdit(CheckEdit owner)
		{
			this.owner = owner;
		}

		public event EventHandler CheckedChanged;

		public bool AutoWidth
		{
			get { return owner == null ? autoWidth : owner.AutoSize; }
			set { if (owner == null) autoWidth = value; else owner.AutoSize = value; }
		}

		public string Caption
		{
			get { return owner == null ? caption : owner.Text; }
			set { if (owner == null) caption = value; else owner.Text = value; }
		}

		public override string GetDisplayText(object value)
		{
			return value is bool && (bool)value ? "[x]" : "[ ]";
		}

		internal void RaiseCheckedChanged(object editor)
		{
			CheckedChanged?.Invoke(editor, EventArgs.Empty);
		}
	}

	/// <summary>A combo box editor: its items, and the text shown for no value.</summary>
	public class RepositoryItemComboBox : RepositoryItemTextEdit
	{
		public List<object> Items { get; } = new List<object>();
		public List<EditorButton> Buttons { get; } = new List<EditorButton>();
		public string NullText { get; set; }
		public TextEditStyles TextEditStyle { get; set; }
	}
}
