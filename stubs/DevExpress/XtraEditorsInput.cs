// Stand-in for the DevExpress WinForms suite: more XtraEditors input editors (text box, look-up, checked list)
// over the WinForms controls, the text and look-up repository items, and the check editor's value queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
	public enum PictureSizeMode { Clip, Stretch, Zoom }

	/// <summary>A column of a look-up editor's drop-down: the field it shows.</summary>
	public class LookUpColumnInfo
	{
		public LookUpColumnInfo(string fieldName) { FieldName = fieldName; }

		public string FieldName { get; private set; }
	}

	public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
	{
		public void AddRange(LookUpColumnInfo[] columns)
		{
			foreach (var column in columns) Add(column);
		}
	}

	/// <summary>The items of a combo box editor, which its box (when it has one) lists.</summary>
	public class ComboBoxItemCollection : Collection<object>
	{
		private readonly ComboBox box;

		internal ComboBoxItemCollection(ComboBox box) { this.box = box; }

		public void AddRange(IEnumerable items)
		{
			foreach (object item in items) Add(item);
		}

		public object[] ToArray() { return this.ToList().ToArray(); }

		protected override void InsertItem(int index, object item)
		{
			base.InsertItem(index, item);
			box?.Items.Insert(index, item);
		}

		protected override void SetItem(int index, object item)
		{
			base.SetItem(index, item);
			if (box != null) box.Items[index] = item;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			box?.Items.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			box?.Items.Clear();
		}
	}

	/// <summary>An item of a checked list box.</summary>
	public class CheckedListBoxItem
	{
		internal CheckedListBoxControl Owner;
		private CheckState checkState;

		public CheckedListBoxItem(object value) { Value = value; }

		public object Value { get; private set; }

		public CheckState CheckState
		{
			get { return checkState; }
			set
			{
				checkState = value;
				Owner?.SetItemState(this);
			}
		}

		public override string ToString() { return Convert.ToString(Value); }
	}

	public delegate void QueryCheckStateByValueEventHandler(object sender, QueryCheckStateByValueEventArgs e);
	public delegate void QueryValueByCheckStateEventHandler(object sender, QueryValueByCheckStateEventArgs e);

	/// <summary>Asks which check state a cell value shows.</summary>
	public class QueryCheckStateByValueEventArgs : EventArgs
	{
		public QueryCheckStateByValueEventArgs(object value) { Value = value; }

		public object Value { get; private set; }
		public CheckState CheckState { get; set; }
		public bool Handled { get; set; }
	}

	/// <summary>Asks which cell value a check state stands for.</summary>
	public class QueryValueByCheckStateEventArgs : EventArgs
	{
		public QueryValueByCheckStateEventArgs(CheckState checkState) { CheckState = checkState; }

		public CheckState CheckState { get; private set; }
		public object Value { get; set; }
		public bool Handled { get; set; }
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemTextEdit : RepositoryItem
	{
		public char PasswordChar { get; set; }
		/// <summary>Held only: an empty editor shows nothing.</summary>
		public string NullValuePrompt { get; set; }
		public bool NullValuePromptShowForEmptyValue { get; set; }
		/// <summary>Held only: a memo box shows the scroll bars its text needs.</summary>
		public ScrollBars ScrollBars { get; set; }
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		public List<EditorButton> Buttons { get; } = new List<EditorButton>();
		public TextEditStyles TextEditStyle { get; set; }
		/// <summary>Raised by the editor with the button pressed.</summary>
		public event ButtonPressedEventHandler ButtonClick;

		internal void OnButtonClick(object editor, ButtonPressedEventArgs e)
		{
			ButtonClick?.Invoke(editor, e);
		}
	}

	/// <summary>A look-up editor's settings: the list it shows, the field it shows and the field that is its value.</summary>
	public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
	{
		private object dataSource;

		internal event EventHandler DataSourceChanged;

		public object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				DataSourceChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public string DisplayMember { get; set; }
		public string ValueMember { get; set; }
		public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
		public int DropDownRows { get; set; } = 7;
		public bool ShowHeader { get; set; }
		public bool ShowFooter { get; set; }
		public Size PopupFormMinSize { get; set; }
	}

	public class RepositoryItemPictureEdit : RepositoryItem
	{
		public int CustomHeight { get; set; }
		public PictureSizeMode SizeMode { get; set; }
	}
}

namespace DevExpress.XtraEditors
{
	public enum DropDownArrowStyle { Default, SplitButton, Show, Hide }

	/// <summary>A single-line text editor.</summary>
	public class TextEdit : TextBox, ISupportInitialize
	{
		public TextEdit()
		{
			Properties = new RepositoryItemTextEdit();
			TextChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler EditValueChanged;

		public RepositoryItemTextEdit Properties { get; private set; }

		public object EditValue
		{
			get { return Text; }
			set { Text = Convert.ToString(value); }
		}

		protected override void OnCreateControl()
		{
			if (Properties.PasswordChar != '\0') PasswordChar = Properties.PasswordChar;
			base.OnCreateControl();
		}
		public void BeginInit() { }

		public void EndInit() { }
	}

	/// <summary>
	/// A look-up editor: a drop-down list of the items of its data source, showing their DisplayMember; its value is
	/// the ValueMember of the chosen item, or the value set when no item has it.
	/// </summary>
	public class LookUpEdit : ComboBox
	{
		private readonly List<object> values = new List<object>();
		private object editValue;
		private bool filling;

		public LookUpEdit()
		{
			Properties = new RepositoryItemLookUpEdit();
			Properties.DataSourceChanged += (s, e) => Fill();
			DropDownStyle = ComboBoxStyle.DropDownList;
			SelectedIndexChanged += (s, e) =>
			{
				if (filling || SelectedIndex < 0) return;
				SetEditValue(values[SelectedIndex]);
			};
			DropDown += (s, e) => QueryPopUp?.Invoke(this, new CancelEventArgs());
		}

		public event EventHandler EditValueChanged;
		public event CancelEventHandler QueryPopUp;

		public RepositoryItemLookUpEdit Properties { get; private set; }

		public object EditValue
		{
			get { return editValue; }
			set
			{
				filling = true;
				try { SelectedIndex = values.FindIndex(v => Equals(v, value)); }
				finally { filling = false; }
				SetEditValue(value);
			}
		}

		public int ItemIndex { get { return SelectedIndex; } }

		private void SetEditValue(object value)
		{
			if (Equals(value, editValue)) return;
			editValue = value;
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			OnTextChanged(EventArgs.Empty);
		}

		private void Fill()
		{
			filling = true;
			try
			{
				Items.Clear();
				values.Clear();
				var list = Properties.DataSource as IEnumerable;
				if (list == null) return;
				foreach (object item in list)
				{
					values.Add(Member(item, Properties.ValueMember));
					Items.Add(Convert.ToString(Member(item, Properties.DisplayMember)) ?? string.Empty);
				}
				SelectedIndex = values.FindIndex(v => Equals(v, editValue));
			}
			finally { filling = false; }
		}

		private static object Member(object item, string member)
		{
			if (item == null || string.IsNullOrEmpty(member)) return item;
			PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(member, false);
			return property == null ? item : property.GetValue(item);
		}
	}

	/// <summary>A list of items with check boxes.</summary>
	public class CheckedListBoxControl : CheckedListBox
	{
		private bool syncing;

		public CheckedListBoxControl()
		{
			CheckOnClick = true;
			Items = new CheckedListBoxItemCollection(this);
			ItemCheck += (s, e) =>
			{
				if (syncing) return;
				var item = Items[e.Index];
				syncing = true;
				try { item.CheckState = e.NewValue; }
				finally { syncing = false; }
				ItemCheckChanged?.Invoke(this, new ItemCheckEventArgs(e.Index, e.NewValue, e.CurrentValue));
			};
		}

		/// <summary>Raised when an item's check state has changed, by the user or in code.</summary>
		public event ItemCheckEventHandler ItemCheckChanged;

		public new CheckedListBoxItemCollection Items { get; private set; }

		public int ItemCount { get { return Items.Count; } }

		internal void SetItemState(CheckedListBoxItem item)
		{
			int index = Items.IndexOf(item);
			if (index < 0 || syncing) return;
			CheckState old = GetItemCheckState(index);
			syncing = true;
			try { SetItemCheckState(index, item.CheckState); }
			finally { syncing = false; }
			if (old != item.CheckState) ItemCheckChanged?.Invoke(this, new ItemCheckEventArgs(index, item.CheckState, old));
		}

		internal ObjectCollection BaseItems { get { return base.Items; } }
	}

	public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
	{
		private readonly CheckedListBoxControl owner;

		internal CheckedListBoxItemCollection(CheckedListBoxControl owner) { this.owner = owner; }

		public void Add(object value, CheckState state) { Add(new CheckedListBoxItem(value) { CheckState = state }); }

		protected override void InsertItem(int index, CheckedListBoxItem item)
		{
			base.InsertItem(index, item);
			item.Owner = owner;
			owner.BaseItems.Insert(index, item);
			owner.SetItemState(item);
		}

		protected override void RemoveItem(int index)
		{
			this[index].Owner = null;
			base.RemoveItem(index);
			owner.BaseItems.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			foreach (var item in this) item.Owner = null;
			base.ClearItems();
			owner.BaseItems.Clear();
		}
	}
}
