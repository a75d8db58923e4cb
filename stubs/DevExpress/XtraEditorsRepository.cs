// Stand-in for the DevExpress WinForms suite: more repository items (in-place editors) that grid
// columns and bar items take (a picture, an image combo box, a progress bar), and the image combo
// box's items.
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
