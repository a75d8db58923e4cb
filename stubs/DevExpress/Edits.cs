// Stand-in for the DevExpress WinForms suite: XtraEditors' button, check box and combo box
// editor (the repository item that a tree list column edits with), and the small types they take.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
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
	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

	public enum BorderStyles { Default, NoBorder }

	/// <summary>A button of an editor; held only: the combo box shows its own.</summary>
	public class EditorButton
	{
		public EditorButton()
		{
		}

		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
		}

		public ButtonPredefines Kind { get; private set; }
	}
}

namespace DevExpress.XtraEditors
{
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

		/// <summary>Held only: the text is shown as it is given.</summary>
		public DefaultBoolean AllowHtmlDraw { get; set; }
	}

	/// <summary>
	/// A check box; while it is initializing (BeginInit … EndInit) it raises no CheckStateChanged or
	/// CheckedChanged. Its caption and grayed state are set through Properties.
	/// </summary>
	public class CheckEdit : CheckBox, ISupportInitialize
	{
		private int initializing;

		public CheckEdit()
		{
			Properties = new Repository.RepositoryItemCheckEdit(this);
			AutoCheck = false;
		}

		public Repository.RepositoryItemCheckEdit Properties { get; private set; }

		private object editValue;

		/// <summary>The value the check state stands for (a bool), or the value given to the editor of a grid cell.</summary>
		public object EditValue
		{
			get { return editValue ?? Checked; }
			set
			{
				CheckState = Properties.GetCheckState(value);
				editValue = value;
			}
		}

		/// <summary>Raised before a click changes the state; cancelling keeps it.</summary>
		public event ChangingEventHandler EditValueChanging;

		/// <summary>The caption; with HTML drawing it is shown without its tags.</summary>
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = Properties != null && Properties.AllowHtmlDraw == DefaultBoolean.True && value != null ? Regex.Replace(value, "<[^>]*>", string.Empty) : value; }
		}

		/// <summary>Set through CheckState, so CheckStateChanged is raised (Mono's CheckBox raises only CheckedChanged here).</summary>
		public new bool Checked
		{
			get { return base.Checked; }
			set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
		}

		public Size CalcBestSize()
		{
			return GetPreferredSize(Size.Empty);
		}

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
			editValue = null;
			if (initializing == 0)
				base.OnCheckStateChanged(e);
		}

		/// <summary>A radio box checked unchecks the radio boxes of its group among its siblings.</summary>
		protected override void OnCheckedChanged(EventArgs e)
		{
			if (Checked && Properties.CheckStyle == CheckStyles.Radio && Parent != null)
				foreach (Control sibling in Parent.Controls)
				{
					var other = sibling as CheckEdit;
					if (other != null && other != this && other.Properties.CheckStyle == CheckStyles.Radio && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
						other.Checked = false;
				}
			if (initializing == 0)
				base.OnCheckedChanged(e);
		}

		/// <summary>A click moves to the next state (checked, then grayed when allowed, then unchecked) unless EditValueChanging cancels.</summary>
		protected override void OnClick(EventArgs e)
		{
			if (Checked && Properties.CheckStyle == CheckStyles.Radio)
				return;
			CheckState next = CheckState == CheckState.Unchecked ? CheckState.Checked
				: CheckState == CheckState.Checked && ThreeState ? CheckState.Indeterminate : CheckState.Unchecked;
			var args = new ChangingEventArgs(CheckState, next);
			EditValueChanging?.Invoke(this, args);
			if (args.Cancel)
				return;
			CheckState = next;
			base.OnClick(e);
		}
	}
}

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>The settings of an editor.</summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		public string Name { get; set; }
		/// <summary>Held only: the editor takes the height of its control.</summary>
		public bool AutoHeight { get; set; } = true;
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public BorderStyles BorderStyle { get; set; }
		public string NullText { get; set; }
		public DefaultBoolean AllowNullInput { get; set; }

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

	/// <summary>A check box's settings (a grid column's check cells have no check box of their own).</summary>
	public class RepositoryItemCheckEdit : RepositoryItem
	{
		private readonly CheckEdit owner;
		private string caption;
		private bool autoWidth, allowGrayed;
		private DefaultBoolean allowHtmlDraw;

		public RepositoryItemCheckEdit()
		{
		}

		internal RepositoryItemCheckEdit(CheckEdit owner)
		{
			this.owner = owner;
		}

		public bool AutoWidth
		{
			get { return owner == null ? autoWidth : owner.AutoSize; }
			set { autoWidth = value; if (owner != null) owner.AutoSize = value; }
		}

		public string Caption
		{
			get { return owner == null ? caption : owner.Text; }
			set { caption = value; if (owner != null) owner.Text = value; }
		}

		public bool AllowGrayed
		{
			get { return allowGrayed; }
			set { allowGrayed = value; if (owner != null) owner.ThreeState = value; }
		}

		/// <summary>With True, the caption's HTML tags are not shown.</summary>
		public DefaultBoolean AllowHtmlDraw
		{
			get { return allowHtmlDraw; }
			set { allowHtmlDraw = value; if (owner != null && caption != null) owner.Text = caption; }
		}

		/// <summary>Radio makes the box one of the radio boxes of its RadioGroupIndex; otherwise held only (drawn the system's way).</summary>
		public CheckStyles CheckStyle { get; set; }
		public int RadioGroupIndex { get; set; }
		public Image PictureUnchecked { get; set; }
		public HorzAlignment GlyphAlignment { get; set; }

		public event EventHandler CheckedChanged;
		public event QueryCheckStateByValueEventHandler QueryCheckStateByValue;
		public event QueryValueByCheckStateEventHandler QueryValueByCheckState;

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

	/// <summary>A combo box editor: its items (those of its box, when it has one), and the text shown for no value.</summary>
	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		public RepositoryItemComboBox() : this(null) { }

		internal RepositoryItemComboBox(ComboBox owner)
		{
			Items = new ComboBoxItemCollection(owner);
		}

		/// <summary>Raised before the list drops down.</summary>
		public event CancelEventHandler QueryPopUp;

		/// <summary>Raised when an editor of these settings gets the focus (a grid's cell editor opens); the sender is the editor.</summary>
		public event EventHandler Enter;

		public ComboBoxItemCollection Items { get; private set; }

		/// <summary>Held only: the box completes and highlights the system's way.</summary>
		public bool AutoComplete { get; set; }
		public bool HotTrackItems { get; set; }

		/// <summary>Held only: the items show as they change.</summary>
		public void BeginUpdate() { }

		public void EndUpdate() { }

		internal void OnEnter(object editor) { Enter?.Invoke(editor, EventArgs.Empty); }

		internal bool RaiseQueryPopUp(object editor)
		{
			var e = new CancelEventArgs();
			QueryPopUp?.Invoke(editor, e);
			return !e.Cancel;
		}
	}
}
