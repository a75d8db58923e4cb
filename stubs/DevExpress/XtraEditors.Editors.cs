// Stand-in for the DevExpress WinForms suite: more of XtraEditors as thin subclasses of the WinForms
// controls (DropDownButton → Button with a menu, SpinEdit → NumericUpDown, ComboBoxEdit → ComboBox,
// GroupControl → GroupBox), their Properties (repository items) and the events they take.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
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

	/// <summary>A button whose right end (its arrow) shows the drop-down menu; elsewhere it clicks.</summary>
	public class DropDownButton : SimpleButton
	{
		private const int ArrowWidth = 16;

		public PopupMenu DropDownControl { get; set; }
		/// <summary>Held only: the arrow is always split from the button.</summary>
		public DropDownArrowStyle DropDownArrowStyle { get; set; }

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

		/// <summary>
		/// The size that its controls prefer, with its frame. (Mono's group box measures its controls'
		/// current sizes, so one that is auto-sized around a docked control grew with each layout.)
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size frame = Size - DisplayRectangle.Size;
			Size content = Size.Empty;
			foreach (Control control in Controls)
			{
				Size size = control.GetPreferredSize(proposedSize - frame) + control.Margin.Size;
				content = new Size(Math.Max(content.Width, size.Width), Math.Max(content.Height, size.Height));
			}
			return content + frame;
		}
	}

	/// <summary>A combo box whose EditValue is the selected item, or the typed text when no item is selected.</summary>
	public class ComboBoxEdit : ComboBox, ISupportInitialize
	{
		private object editValue;

		public ComboBoxEdit()
		{
			Properties = new RepositoryItemComboBox(this);
			DropDown += (s, e) => Properties.RaiseQueryPopUp(this);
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
	public enum CheckStyles { Standard, UserDefined, Radio }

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
	public class MaskProperties
	{
		/// <summary>Held only: the box takes numbers as NumericUpDown does.</summary>
		public string EditMask { get; set; }
	}

	/// <summary>A number box's range and whether it takes fractions.</summary>
	public class RepositoryItemSpinEdit : RepositoryItem
	{
		internal NumericUpDown Owner;

		/// <summary>Held only: the box shows its own up and down buttons.</summary>
		public List<EditorButton> Buttons { get; } = new List<EditorButton>();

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

	/// <summary>A grid column's editor that shows each value by its item's description and image.</summary>
	public class RepositoryItemImageComboBox : RepositoryItem
	{
		public List<ImageComboBoxItem> Items { get; } = new List<ImageComboBoxItem>();
		public object SmallImages { get; set; }
		public HorzAlignment GlyphAlignment { get; set; }
		public List<EditorButton> Buttons { get; } = new List<EditorButton>();
		public TextEditStyles TextEditStyle { get; set; }
		/// <summary>Held only: an empty box shows nothing.</summary>
		public string NullValuePrompt { get; set; }
		public bool NullValuePromptShowForEmptyValue { get; set; }
		public DefaultBoolean ShowToolTipForTrimmedText { get; set; }

		public void BeginUpdate() { }

		public void EndUpdate() { }

		/// <summary>The description of the value's item, or the value's own text.</summary>
		public string GetDisplayText(object value)
		{
			ImageComboBoxItem item = Items.Find(i => Equals(i.Value, value));
			return item != null ? item.Description : Convert.ToString(value);
		}
	}
}

namespace DevExpress.Utils.Menu
{
	/// <summary>What shows an editor's popup menus.</summary>
	public interface IDXMenuManager
	{
	}
}
