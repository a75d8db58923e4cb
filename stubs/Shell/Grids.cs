// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the shell's grid view, and the check editor
// of cells that hold checkable objects.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell.Controls
{
	/// <summary>A value with a check state, shown as a check box.</summary>
	public interface ICheckable
	{
		CheckState CheckState { get; set; }
	}

	/// <summary>The check editor of cells holding ICheckable objects: a click sets the object's check state.</summary>
	public class RepositoryItemICheckableEdit : RepositoryItemCheckEdit
	{
		public override CheckState GetCheckState(object value)
		{
			var checkable = value as ICheckable;
			return checkable == null ? base.GetCheckState(value) : checkable.CheckState;
		}

		protected internal override object NextValue(object value)
		{
			var checkable = value as ICheckable;
			if (checkable == null)
				return base.NextValue(value);
			checkable.CheckState = checkable.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
			return value;
		}
	}

	public class CustomGridView : GridView
	{
	}
}
