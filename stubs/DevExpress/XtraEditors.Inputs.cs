// Stand-in for the DevExpress WinForms suite: XtraEditors' inputs and containers as thin subclasses
// of the WinForms controls (SimpleButton, DropDownButton, CheckEdit, TextEdit, MemoEdit,
// ComboBoxEdit, PanelControl, GroupControl, SplitContainerControl, XtraScrollableControl), the
// repository items that describe the editors of grid cells and options, and their buttons and items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public enum LineLocation { Default, Top, Bottom }

	public enum DropDownArrowStyle { Default, Show, Hide }

	public enum SplitFixedPanel { None, Panel1, Panel2 }

	public class SimpleButton : Button
	{
		public SimpleButton() { UseVisualStyleBackColor = true; }

		/// <summary>Held only: the text is shown as it is given.</summary>
		public DefaultBoolean AllowHtmlDraw { get; set; }

		public ImageLocation ImageLocation
		{
			get { return ImageAlign == ContentAlignment.MiddleLeft ? ImageLocation.MiddleLeft : ImageLocation.Default; }
			set { ImageAlign = value == ImageLocation.MiddleLeft ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter; TextImageRelation = value == ImageLocation.MiddleLeft ? TextImageRelation.ImageBeforeText : TextImageRelation.Overlay; }
		}
	}

	/// <summary>A button with a menu arrow; a click on it runs the button's action.</summary>
	public class DropDownButton : SimpleButton
	{
		public DropDownArrowStyle DropDownArrowStyle { get; set; }
	}

	/// <summary>A check box (or, with CheckStyle Radio, a radio button of its RadioGroupIndex among its siblings).</summary>
	public class CheckEdit : CheckBox, ISupportInitialize
	{
		public CheckEdit()
		{
			Properties = new RepositoryItemCheckEdit(this);
			AutoSize = true;
		}

		public RepositoryItemCheckEdit Properties { get; private set; }

		public object EditValue
		{
			get { return Checked; }
			set { Checked = value is bool && (bool)value; }
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			if (Checked && Properties.CheckStyle == CheckStyles.Radio && Parent != null)
				foreach (Control sibling in Parent.Controls)
				{
					var other = sibling as CheckEdit;
					if (other != null && other != this && other.Properties.CheckStyle == CheckStyles.Radio && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
						other.Checked = false;
				}
			base.OnCheckedChanged(e);
		}

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class TextEdit : TextBox, ISupportInitialize
	{
		public TextEdit() { Properties = new RepositoryItemTextEdit(); }

		public RepositoryItemTextEdit Properties { get; private set; }

		public object EditValue
		{
			get { return Text; }
			set { Text = Convert.ToString(value); }
		}

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class MemoEdit : TextEdit
	{
		public MemoEdit()
		{
			Multiline = true;
		}

		/// <summary>Held only: the box draws as WinForms draws it.</summary>
		public bool UseOptimizedRendering { get; set; }
	}

	/// <summary>A combo box whose buttons (Properties.Buttons) raise ButtonClick with the pressed one.</summary>
	public class ComboBoxEdit : ComboBox, ISupportInitialize
	{
		public ComboBoxEdit() { Properties = new RepositoryItemComboBox(); }

		public RepositoryItemComboBox Properties { get; private set; }

		public object EditValue
		{
			get { return SelectedItem ?? (object)Text; }
			set { if (value != null && Items.Contains(value)) SelectedItem = value; else Text = Convert.ToString(value); }
		}

		/// <summary>Presses one of the editor's buttons.</summary>
		public void PerformButtonClick(EditorButton button)
		{
			Properties.RaiseButtonClick(this, new ButtonPressedEventArgs(button));
		}

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class PanelControl : Panel, ISupportInitialize
	{
		public new BorderStyles BorderStyle { get; set; }

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class GroupControl : GroupBox, ISupportInitialize
	{
		public void BeginInit() { }

		public void EndInit() { }
	}

	/// <summary>Two panels split across (Horizontal) or one above the other.</summary>
	public class SplitContainerControl : SplitContainer, ISupportInitialize
	{
		public bool Horizontal
		{
			get { return Orientation == Orientation.Vertical; }
			set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
		}

		public new SplitFixedPanel FixedPanel
		{
			get { return (SplitFixedPanel)(int)base.FixedPanel; }
			set { base.FixedPanel = (FixedPanel)(int)value; }
		}

		/// <summary>The size of the fixed panel (Panel2 when it is fixed).</summary>
		public int SplitterPosition { get; set; }

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class XtraScrollableControl : Panel
	{
		public XtraScrollableControl() { AutoScroll = true; }

		/// <summary>Held only: WinForms scrolls the active control into view itself.</summary>
		public bool AlwaysScrollActiveControlIntoView { get; set; }
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles { Default, NoBorder, Simple }

	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

	public enum CheckStyles { Standard, Radio }

	/// <summary>A button of an editor.</summary>
	public class EditorButton
	{
		public EditorButton() { }

		public EditorButton(ButtonPredefines kind) { Kind = kind; }

		public ButtonPredefines Kind { get; set; }
	}

	public class EditorButtonCollection : List<EditorButton>
	{
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button) { Button = button; }

		public EditorButton Button { get; private set; }
	}

	/// <summary>An item of an image combo box: its text, its value and the index of its image.</summary>
	public class ImageComboBoxItem
	{
		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			Description = description;
			Value = value;
			ImageIndex = imageIndex;
		}

		public string Description { get; set; }
		public object Value { get; set; }
		public int ImageIndex { get; set; }

		public override string ToString() { return Description; }
	}

	public class ImageComboBoxItemCollection : List<ImageComboBoxItem>
	{
	}
}

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>The settings of an editor, shared by the cells or controls that use it.</summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		public string Name { get; set; }
		public bool AutoHeight { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public event EventHandler EditValueChanged;

		internal void RaiseEditValueChanged(object sender) { EditValueChanged?.Invoke(sender, EventArgs.Empty); }

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		private readonly CheckEdit owner;

		public RepositoryItemCheckEdit() { }

		internal RepositoryItemCheckEdit(CheckEdit owner) { this.owner = owner; }

		public string Caption
		{
			get { return owner != null ? owner.Text : caption; }
			set { if (owner != null) owner.Text = value; else caption = value; }
		}

		private string caption;

		public bool AllowGrayed
		{
			get { return owner != null && owner.ThreeState; }
			set { if (owner != null) owner.ThreeState = value; }
		}

		public DefaultBoolean AllowHtmlDraw { get; set; }
		public bool AutoWidth { get; set; }
		public CheckStyles CheckStyle { get; set; }
		public int RadioGroupIndex { get; set; }
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		public string NullValuePrompt { get; set; }
		public bool NullValuePromptShowForEmptyValue { get; set; }
		public ScrollBars ScrollBars { get; set; }
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
		public TextEditStyles TextEditStyle { get; set; }
		public DefaultBoolean ShowToolTipForTrimmedText { get; set; }
		public event ButtonPressedEventHandler ButtonClick;
		public event CancelEventHandler QueryPopUp;

		internal void RaiseButtonClick(object sender, ButtonPressedEventArgs e) { ButtonClick?.Invoke(sender, e); }

		/// <summary>True when no listener cancels the popup.</summary>
		internal bool RaiseQueryPopUp(object sender)
		{
			var e = new CancelEventArgs();
			QueryPopUp?.Invoke(sender, e);
			return !e.Cancel;
		}
	}

	public class RepositoryItemComboBox : RepositoryItemTextEdit
	{
	}

	public class RepositoryItemImageComboBox : RepositoryItemComboBox
	{
		public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
		public object SmallImages { get; set; }

		public void BeginUpdate() { }

		public void EndUpdate() { }

		/// <summary>The text of the item of the value, or the value's own text.</summary>
		public string GetDisplayText(object value)
		{
			ImageComboBoxItem item = Items.Find(i => Equals(i.Value, value));
			return item != null ? item.Description : Convert.ToString(value);
		}
	}

	public class RepositoryItemCollection : List<RepositoryItem>
	{
	}
}
