// Stand-in for the DevExpress WinForms suite: XtraEditors input editors (text, combo box, look-up, check box,
// checked list, drop-down button) over the WinForms controls, and the repository items that grids use as cell
// editors.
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

namespace DevExpress.Utils
{
	public enum DefaultBoolean { True, False, Default }
}

namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles { Default, NoBorder, Simple }

	public enum TextEditStyles { Standard, HideTextEditor, DisableTextEditor }

	public enum PictureSizeMode { Clip, Stretch, Zoom }

	/// <summary>A button of a button editor; the stand-in editors show their own drop-down button.</summary>
	public class EditorButton
	{
		public EditorButton(ButtonPredefines kind) { Kind = kind; }

		public ButtonPredefines Kind { get; private set; }
	}

	public class EditorButtonCollection : Collection<EditorButton>
	{
		public void AddRange(EditorButton[] buttons)
		{
			foreach (var button in buttons) Add(button);
		}
	}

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

	/// <summary>The items of a combo box editor: those of its ComboBox.</summary>
	public class ComboBoxItemCollection : IEnumerable
	{
		private readonly ComboBox.ObjectCollection items;

		internal ComboBoxItemCollection(ComboBox.ObjectCollection items) { this.items = items; }

		public int Count { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } }
		public void Add(object item) { items.Add(item); }
		public void AddRange(IEnumerable items) { foreach (object item in items) this.items.Add(item); }
		public void Clear() { items.Clear(); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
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
	/// <summary>The settings of an editor; a grid column edits its cells with one.</summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		public event EventHandler EditValueChanged;

		public BorderStyles BorderStyle { get; set; }
		public string NullText { get; set; }
		public DefaultBoolean AllowNullInput { get; set; }

		public void BeginInit() { }

		public void EndInit() { }

		internal void RaiseEditValueChanged(object editor) { EditValueChanged?.Invoke(editor, EventArgs.Empty); }
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		public char PasswordChar { get; set; }
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
		public TextEditStyles TextEditStyle { get; set; }
	}

	/// <summary>A combo box editor's settings: its items are those of the editor that holds it.</summary>
	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		private readonly ComboBox list;

		public RepositoryItemComboBox() : this(new ComboBox()) { }

		internal RepositoryItemComboBox(ComboBox list)
		{
			this.list = list;
			Items = new ComboBoxItemCollection(list.Items);
		}

		public event CancelEventHandler QueryPopUp;

		public ComboBoxItemCollection Items { get; private set; }

		internal bool RaiseQueryPopUp(object editor)
		{
			var e = new CancelEventArgs();
			QueryPopUp?.Invoke(editor, e);
			return !e.Cancel;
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

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		public event EventHandler CheckedChanged;
		public event QueryCheckStateByValueEventHandler QueryCheckStateByValue;
		public event QueryValueByCheckStateEventHandler QueryValueByCheckState;

		public bool AutoWidth { get; set; }
		public HorzAlignment GlyphAlignment { get; set; }
		public string Caption { get; set; }

		/// <summary>The check state a value shows: as the handlers say, else by the value (bool, CheckState, number).</summary>
		public virtual CheckState GetCheckState(object value)
		{
			var e = new QueryCheckStateByValueEventArgs(value);
			QueryCheckStateByValue?.Invoke(this, e);
			if (e.Handled) return e.CheckState;
			if (value is bool) return (bool)value ? CheckState.Checked : CheckState.Unchecked;
			if (value is CheckState) return (CheckState)value;
			if (value is int) return (CheckState)(int)value;
			return CheckState.Unchecked;
		}

		/// <summary>The value a check state stands for: as the handlers say, else a bool.</summary>
		public object GetValue(CheckState state)
		{
			var e = new QueryValueByCheckStateEventArgs(state);
			QueryValueByCheckState?.Invoke(this, e);
			return e.Handled ? e.Value : (object)(state == CheckState.Checked);
		}

		/// <summary>The value a click on a cell with the value gives it: the other check state's value.</summary>
		protected internal virtual object NextValue(object value)
		{
			return GetValue(GetCheckState(value) == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
		}

		internal void RaiseCheckedChanged(object editor) { CheckedChanged?.Invoke(editor, EventArgs.Empty); }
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
	public class TextEdit : TextBox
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
	}

	/// <summary>
	/// A combo box editor: a text box with a list (a drop-down list when its text can't be typed). Its value is
	/// its text.
	/// </summary>
	public class ComboBoxEdit : ComboBox
	{
		public ComboBoxEdit()
		{
			Properties = new RepositoryItemComboBox(this);
			TextChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
			DropDown += (s, e) => Properties.RaiseQueryPopUp(this);
		}

		public event EventHandler EditValueChanged;

		public RepositoryItemComboBox Properties { get; private set; }

		public object EditValue
		{
			get { return SelectedItem ?? Text; }
			set
			{
				int index = value == null ? -1 : Items.IndexOf(value);
				if (index >= 0) SelectedIndex = index;
				else Text = Convert.ToString(value);
			}
		}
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

	/// <summary>A check box whose value is its check state (a bool).</summary>
	public class CheckEdit : CheckBox
	{
		private object editValue;

		public CheckEdit()
		{
			Properties = new RepositoryItemCheckEdit();
			CheckStateChanged += (s, e) => editValue = null;
		}

		public RepositoryItemCheckEdit Properties { get; private set; }

		/// <summary>The value the check state stands for, or the value set by a grid cell that this editor edits.</summary>
		public object EditValue
		{
			get { return editValue ?? Checked; }
			set
			{
				Checked = Properties.GetCheckState(value) == CheckState.Checked;
				editValue = value;
			}
		}

		protected override void OnCreateControl()
		{
			if (Properties.AutoWidth) AutoSize = true;
			base.OnCreateControl();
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

	public class SimpleButton : Button
	{
		/// <summary>The size that fits the text and the image.</summary>
		public Size CalcBestSize()
		{
			Size text = TextRenderer.MeasureText(Text ?? string.Empty, Font);
			return new Size(text.Width + 24 + (ImageIndex >= 0 ? 20 : 0), Math.Max(Height, text.Height + 10));
		}
	}

	/// <summary>A button with a drop-down menu; with a split arrow, the button and the arrow act on their own.</summary>
	public class DropDownButton : SimpleButton
	{
		private const int ArrowWidth = 16;

		public DropDownArrowStyle DropDownArrowStyle { get; set; }
		public XtraBars.PopupMenu DropDownControl { get; set; }

		private int mouseX = -1;

		protected override void OnMouseUp(MouseEventArgs e)
		{
			mouseX = e.X;
			base.OnMouseUp(e);
			mouseX = -1;
		}

		/// <summary>A click on the arrow (or anywhere, unless the arrow is split) shows the menu.</summary>
		protected override void OnClick(EventArgs e)
		{
			if (DropDownControl != null && (DropDownArrowStyle != DropDownArrowStyle.SplitButton || mouseX >= Width - ArrowWidth))
				DropDownControl.ShowPopup(PointToScreen(new Point(0, Height)));
			else
				base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (DropDownControl == null) return;
			int x = Width - ArrowWidth / 2 - 4, y = Height / 2;
			e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) });
		}
	}
}
