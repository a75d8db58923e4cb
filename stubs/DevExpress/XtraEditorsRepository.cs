// Stand-in for the DevExpress WinForms suite: the repository items (in-place editors) that grid
// columns and bar items take. A column's item gives the text its cells show; a check item toggles
// its column's value when a cell is clicked.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
	/// <summary>An entry of an image combo box: the text and image shown for a value.</summary>
	public class ImageComboBoxItem
	{
		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			Description = description;
			Value = value;
			ImageIndex = imageIndex;
		}

		public string Description { get; private set; }
		public object Value { get; private set; }
		public int ImageIndex { get; private set; }
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItem : Component, ISupportInitialize
	{
		public string Name { get; set; }
		public bool AutoHeight { get; set; }

		/// <summary>The text a cell of the value shows.</summary>
		public virtual string GetDisplayText(object value)
		{
			return Convert.ToString(value);
		}

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		public event EventHandler CheckedChanged;

		public bool AutoWidth { get; set; }
		public string Caption { get; set; }

		public override string GetDisplayText(object value)
		{
			return value is bool && (bool)value ? "[x]" : "[ ]";
		}

		internal void RaiseCheckedChanged(object editor)
		{
			CheckedChanged?.Invoke(editor, EventArgs.Empty);
		}
	}

	public class RepositoryItemPictureEdit : RepositoryItem
	{
	}

	/// <summary>Shows a value as the description of its item.</summary>
	public class RepositoryItemImageComboBox : RepositoryItem
	{
		public object SmallImages { get; set; }
		public List<ImageComboBoxItem> Items { get; } = new List<ImageComboBoxItem>();

		public override string GetDisplayText(object value)
		{
			ImageComboBoxItem item = Items.Find(i => Equals(i.Value, value));
			return item == null ? base.GetDisplayText(value) : item.Description;
		}
	}

	public class RepositoryItemProgressBar : RepositoryItem
	{
		public int Minimum { get; set; }
		public int Maximum { get; set; } = 100;
		public int Step { get; set; } = 1;
	}
}
