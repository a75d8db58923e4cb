// Stand-in for the DevExpress WinForms suite: XtraEditors' buttons and editors as thin subclasses of
// the WinForms controls (SimpleButton → Button, CheckEdit → CheckBox, SpinEdit → NumericUpDown,
// ComboBoxEdit → ComboBox, GroupControl → GroupBox), their Properties (repository items) and the
// editor buttons and events they take.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public enum LineLocation { Default, Top, Bottom, Left, Right, Center }

	public enum WaitAnimationOptions { Default, Panel, Indicator }

	/// <summary>A push button with an image, an image location and a tooltip.</summary>
	public class SimpleButton : Button
	{
		private readonly ToolTip toolTip = new ToolTip();
		private ImageLocation imageLocation;

		public string ToolTip
		{
			get { return toolTip.GetToolTip(this); }
			set { toolTip.SetToolTip(this, value); }
		}

		public ImageLocation ImageLocation
		{
			get { return imageLocation; }
			set
			{
				imageLocation = value;
				ImageAlign = value == ImageLocation.MiddleCenter ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
				TextImageRelation = value == ImageLocation.MiddleCenter ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText;
			}
		}

		public Size CalcBestSize()
		{
			return GetPreferredSize(Size.Empty);
		}
	}

	/// <summary>A button whose right end (its arrow) shows the drop-down menu; elsewhere it clicks.</summary>
	public class DropDownButton : SimpleButton
	{
		private const int ArrowWidth = 16;

		public PopupMenu DropDownControl { get; set; }

		public void ShowDropDown()
		{
			if (DropDownControl != null)
				DropDownControl.ShowPopup(this, new Point(0, Height));
		}

		protected override void OnClick(EventArgs e)
		{
			if (DropDownControl != null && PointToClient(Cursor.Position).X >= Width - ArrowWidth && ClientRectangle.Contains(PointToClient(Cursor.Position)))
				ShowDropDown();
			else
				base.OnClick(e);
		}
	}

	/// <summary>A check box; its caption and grayed state are set through Properties.</summary>
	public class CheckEdit : CheckBox, ISupportInitialize
	{
		private int initializing;

		public CheckEdit()
		{
			Properties = new RepositoryItemCheckEdit { Owner = this };
		}

		public RepositoryItemCheckEdit Properties { get; private set; }

		/// <summary>Raised before a click changes the state; cancelling keeps it.</summary>
		public event ChangingEventHandler EditValueChanging;

		/// <summary>The caption; with HTML drawing it is shown without its tags.</summary>
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = Properties != null && Properties.AllowHtmlDraw == DefaultBoolean.True && value != null ? Regex.Replace(value, "<[^>]*>", string.Empty) : value; }
		}

		public Size CalcBestSize()
		{
			return GetPreferredSize(Size.Empty);
		}

		/// <summary>While initializing, state changes raise no events.</summary>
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

		protected override void OnCheckedChanged(EventArgs e)
		{
			if (initializing == 0)
				base.OnCheckedChanged(e);
		}

		protected override void OnClick(EventArgs e)
		{
			var args = new ChangingEventArgs(CheckState, Checked ? CheckState.Unchecked : CheckState.Checked);
			EditValueChanging?.Invoke(this, args);
			if (!args.Cancel)
				base.OnClick(e);
		}
	}

	/// <summary>A number box whose value is its EditValue.</summary>
	public class SpinEdit : NumericUpDown
	{
		public SpinEdit()
		{
			Properties = new RepositoryItemSpinEdit { Owner = this };
		}

		public RepositoryItemSpinEdit Properties { get; private set; }

		public event EventHandler EditValueChanged;

		/// <summary>A value out of range is taken as the nearest bound.</summary>
		public object EditValue
		{
			get { return Value; }
			set { Value = Math.Max(Minimum, Math.Min(Maximum, Convert.ToDecimal(value))); }
		}

		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			EditValueChanged?.Invoke(this, e);
		}
	}

	/// <summary>A box with a caption around its controls.</summary>
	public class GroupControl : GroupBox, ISupportInitialize
	{
		public void BeginInit() { }

		public void EndInit() { }
	}

	/// <summary>A combo box whose EditValue is the selected item, or the typed text when no item is selected.</summary>
	public class ComboBoxEdit : ComboBox, ISupportInitialize
	{
		private object editValue;

		public ComboBoxEdit()
		{
			Properties = new RepositoryItemComboBox { Owner = this };
		}

		public RepositoryItemComboBox Properties { get; private set; }

		/// <summary>Held only: the box has no popup menus of its own.</summary>
		public IDXMenuManager MenuManager { get; set; }
		public ToolTipController ToolTipController { get; set; }

		public event EventHandler EditValueChanged;

		public object EditValue
		{
			get { return SelectedItem ?? (string.IsNullOrEmpty(Text) ? null : Text); }
			set
			{
				if (value != null && Items.Contains(value))
					SelectedItem = value;
				else
				{
					SelectedIndex = -1;
					Text = value == null ? string.Empty : Convert.ToString(value);
				}
				OnEditValueChanged();
			}
		}

		public Size CalcBestSize()
		{
			return new Size(TextRenderer.MeasureText(Text, Font).Width + SystemInformation.VerticalScrollBarWidth + 8, Height);
		}

		public void BeginInit() { }

		public void EndInit() { }

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			OnEditValueChanged();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			OnEditValueChanged();
		}

		/// <summary>Raises EditValueChanged once for each new value.</summary>
		private void OnEditValueChanged()
		{
			object value = EditValue;
			if (Equals(value, editValue))
				return;
			editValue = value;
			EditValueChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles { Default, NoBorder, Simple, Flat }

	public enum CheckStyles { Standard, UserDefined }

	public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

	public class ChangingEventArgs : CancelEventArgs
	{
		public ChangingEventArgs(object oldValue, object newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		public object OldValue { get; private set; }
		public object NewValue { get; set; }
	}

	/// <summary>A button at the side of an editor; held only, the editors show none.</summary>
	public class EditorButton
	{
		public EditorButton() { }

		public EditorButton(ButtonPredefines kind) { Kind = kind; }

		public ButtonPredefines Kind { get; set; }
	}

	public class EditorButtonCollection : Collection<EditorButton>
	{
		public void AddRange(EditorButton[] buttons)
		{
			foreach (var button in buttons) Add(button);
		}
	}

	/// <summary>An item of an image combo box: a value with a description and an image.</summary>
	public class ImageComboBoxItem
	{
		public ImageComboBoxItem(object value, int imageIndex) : this(null, value, imageIndex) { }

		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			Description = description;
			Value = value;
			ImageIndex = imageIndex;
		}

		public string Description { get; set; }
		public object Value { get; set; }
		public int ImageIndex { get; set; }

		public override string ToString()
		{
			return Description ?? Convert.ToString(Value);
		}
	}
}

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>The settings of an editor, or of the editor of a grid column.</summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		public string Name { get; set; }
		public bool AutoHeight { get; set; } = true;
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

		public event EventHandler EditValueChanged;

		internal void OnEditValueChanged(object sender)
		{
			EditValueChanged?.Invoke(sender, EventArgs.Empty);
		}

		public void BeginInit() { }

		public void EndInit() { }
	}

	/// <summary>A check box's settings: the caption, whether it can be grayed, its width to its text.</summary>
	public class RepositoryItemCheckEdit : RepositoryItem
	{
		private string caption;
		private bool allowGrayed, autoWidth;
		private DefaultBoolean allowHtmlDraw;
		internal CheckBox Owner;

		public string Caption
		{
			get { return caption; }
			set { caption = value; if (Owner != null) Owner.Text = value; }
		}

		public bool AllowGrayed
		{
			get { return allowGrayed; }
			set { allowGrayed = value; if (Owner != null) Owner.ThreeState = value; }
		}

		public bool AutoWidth
		{
			get { return autoWidth; }
			set { autoWidth = value; if (Owner != null) Owner.AutoSize = value; }
		}

		/// <summary>With True, the caption's HTML tags are not shown.</summary>
		public DefaultBoolean AllowHtmlDraw
		{
			get { return allowHtmlDraw; }
			set { allowHtmlDraw = value; if (Owner != null) Owner.Text = caption ?? Owner.Text; }
		}

		/// <summary>Held only: the check box is drawn the system's way.</summary>
		public CheckStyles CheckStyle { get; set; }
		public Image PictureUnchecked { get; set; }
	}

	public class MaskProperties
	{
		/// <summary>Held only: the box takes numbers as NumericUpDown does.</summary>
		public string EditMask { get; set; }
	}

	/// <summary>A number box's range and whether it takes fractions.</summary>
	public class RepositoryItemSpinEdit : RepositoryItem
	{
		internal NumericUpDown Owner;

		public MaskProperties Mask { get; } = new MaskProperties();

		public decimal MaxValue
		{
			get { return Owner.Maximum; }
			set { Owner.Maximum = value; }
		}

		public decimal MinValue
		{
			get { return Owner.Minimum; }
			set { Owner.Minimum = value; }
		}

		public bool IsFloatValue
		{
			get { return Owner.DecimalPlaces > 0; }
			set { Owner.DecimalPlaces = value ? 2 : 0; }
		}
	}

	public class RepositoryItemComboBox : RepositoryItem
	{
		public RepositoryItemComboBox()
		{
			Items = new ComboBoxItemCollection(this);
		}

		/// <summary>The box this item is the settings of; its items are the box's.</summary>
		internal ComboBox Owner;
		internal readonly List<object> OwnItems = new List<object>();

		/// <summary>Raised when an editor of these settings gets the focus; the sender is the editor.</summary>
		public event EventHandler Enter;

		public ComboBoxItemCollection Items { get; private set; }
		public TextEditStyles TextEditStyle { get; set; }
		/// <summary>Held only: the box completes and highlights the system's way.</summary>
		public bool AutoComplete { get; set; }
		public bool HotTrackItems { get; set; }

		public void BeginUpdate() { Owner?.BeginUpdate(); }

		public void EndUpdate() { Owner?.EndUpdate(); }

		internal void OnEnter(object editor) { Enter?.Invoke(editor, EventArgs.Empty); }

		/// <summary>Held only: an empty box shows nothing.</summary>
		public string NullValuePrompt { get; set; }
		public bool NullValuePromptShowForEmptyValue { get; set; }
	}

	/// <summary>The items of a combo box's settings: the box's items once the settings are a box's.</summary>
	public class ComboBoxItemCollection : System.Collections.IEnumerable
	{
		private readonly RepositoryItemComboBox owner;

		internal ComboBoxItemCollection(RepositoryItemComboBox owner) { this.owner = owner; }

		private System.Collections.IList List { get { return owner.Owner != null ? (System.Collections.IList)owner.Owner.Items : owner.OwnItems; } }

		public void Add(object item) { List.Add(item); }

		public void AddRange(System.Collections.IEnumerable items)
		{
			foreach (object item in items) List.Add(item);
		}

		public void Clear() { List.Clear(); }

		public bool Contains(object item) { return item != null && List.Contains(item); }

		public System.Collections.IEnumerator GetEnumerator() { return List.GetEnumerator(); }
	}

	/// <summary>A grid column's editor that shows each value by its item's description and image.</summary>
	public class RepositoryItemImageComboBox : RepositoryItem
	{
		public List<ImageComboBoxItem> Items { get; } = new List<ImageComboBoxItem>();
		public object SmallImages { get; set; }
		public HorzAlignment GlyphAlignment { get; set; }
	}
}

namespace DevExpress.Utils.Menu
{
	/// <summary>What shows an editor's popup menus.</summary>
	public interface IDXMenuManager
	{
	}
}
