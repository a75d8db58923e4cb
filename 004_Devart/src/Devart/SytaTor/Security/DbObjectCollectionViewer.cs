using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Security
{
  /// <summary>
  /// A grid of the objects of a collection, one row each: the name, the object (hidden), then the columns a subclass
  /// adds to dtDbObjects, filled from GetDbObjectRow. Double-clicking a row opens its object.
  /// </summary>
  public class DbObjectCollectionViewer : UserControl, IDbObjectCollectionViewer
  {
    protected DataTable dtDbObjects;
    private readonly CustomGridControl gridControl;
    private readonly CustomGridView gridView;

    public DbObjectCollectionViewer()
    {
      dtDbObjects = new DataTable("DbObjects");
      dtDbObjects.Columns.Add(new DataColumn("Name", typeof(string)) { Caption = GlossaryRes.Name });
      dtDbObjects.Columns.Add(new DataColumn("Object", typeof(object)));
      gridControl = new CustomGridControl { Name = "objectsGrid", Dock = DockStyle.Fill };
      gridView = new CustomGridView { Name = "objectsView" };
      gridView.GridControl = gridControl;
      gridView.OptionsBehavior.Editable = false;
      gridView.OptionsView.ShowIndicator = false;
      gridView.DoubleClick += (s, e) =>
      {
        DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
        if (row != null)
          ObjectOpened?.Invoke(this, new EventArgs<IDbObject>((IDbObject)row["Object"]));
      };
      Controls.Add(gridControl);
      Dock = DockStyle.Fill;
    }

    public event EventHandler<EventArgs<IDbObject>> ObjectOpened;

    public Control Control => this;

    /// <summary>The rows shown.</summary>
    internal DataTable Table => dtDbObjects;

    public void ShowCollection(IDbObjectCollection collection)
    {
      dtDbObjects.Rows.Clear();
      foreach (DbObject dbObject in collection.Cast<DbObject>())
      {
        object[] row = GetDbObjectRow(dbObject);
        if (row != null)
          dtDbObjects.Rows.Add(row);
      }
      gridControl.DataSource = dtDbObjects;
      gridView.PopulateColumns(dtDbObjects);
      for (int i = 0; i < gridView.Columns.Count; i++)
        gridView.Columns[i].Caption = dtDbObjects.Columns[i].Caption;
      gridView.Columns["Object"].Visible = false;
      gridView.BestFitColumns();
    }

    /// <summary>The values of the object's row: its name, itself, then those of the columns a subclass adds.</summary>
    protected virtual object[] GetDbObjectRow(DbObject dbObject)
    {
      return new object[] { dbObject.Name, dbObject };
    }
  }
}
