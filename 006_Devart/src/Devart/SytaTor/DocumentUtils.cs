using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor
{
  /// <summary>
  /// Opens database objects and their data in documents. An object's editor is the shell's SQL
  /// document with its script; data is shown in a "Data" view added to a SQL document.
  /// </summary>
  internal static class DocumentUtils
  {
    private static readonly Dictionary<string, IDbObject> objects = new Dictionary<string, IDbObject>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The path of a new document's file: the name and extension in the folder (the user's documents when null), numbered to be unique when asked.</summary>
    public static string GetDefaultFileName(string folder, string name, string extension, bool unique)
    {
      folder = folder ?? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
      string path = System.IO.Path.Combine(folder, name + extension);
      for (int i = 1; unique && System.IO.File.Exists(path); i++)
        path = System.IO.Path.Combine(folder, name + " (" + i + ")" + extension);
      return path;
    }

    /// <summary>The text editor that a view of the document shows, if any.</summary>
    public static ITextEditor GetTextEditor(IDocument document)
    {
      foreach (IDocumentView view in document.Views.Values)
        if (view.Control is ITextEditor)
          return (ITextEditor)view.Control;
      return null;
    }

    /// <summary>The moniker of the object's document; the object editor factory opens the object it names.</summary>
    public static string GenerateObjectMoniker(IDbObject dbObject)
    {
      string moniker = dbObject.FullName + ".sql";
      lock (objects)
        objects[moniker] = dbObject;
      return moniker;
    }

    /// <summary>The object a moniker was made for, or null.</summary>
    internal static IDbObject FindObject(string moniker)
    {
      IDbObject dbObject;
      lock (objects)
        return objects.TryGetValue(moniker, out dbObject) ? dbObject : null;
    }

    public static void EditObject(IWin32Window owner, IDbObject dbObject, bool readOnly)
    {
      IDocumentWindow window = ServiceManager.UIShell.OpenEditor(GenerateObjectMoniker(dbObject), "Code",
        dbObject.ConnectionSupport.Factory.ObjectEditorFactoryId, null, null, null, true);
      var editor = window == null ? null : window.Document.Views["Code"].Control as TextBoxBase;
      if (editor != null)
        editor.ReadOnly = readOnly;
    }

    /// <summary>
    /// Runs the query of the object's data and shows its rows in the "Data" view of the SQL document
    /// named documentName (made when there's none; name gets the name used), scrolled to firstRecord.
    /// </summary>
    public static ISqlDocument RetrieveData(IDbObject dbObject, IWin32Window owner, string documentName, string sql, int firstRecord,
      bool readOnly, ref string name, bool newDocument, bool activate)
    {
      var table = new DataTable();
      QueryHelper.ExecuteReader(dbObject.ConnectionSupport, sql, reader =>
      {
        for (int i = 0; i < reader.FieldCount; i++)
          table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
        while (reader.Read())
        {
          var values = new object[reader.FieldCount];
          reader.GetValues(values);
          table.Rows.Add(values);
        }
      });
      ISqlDocument document = newDocument ? null : ServiceManager.Documents.FindDocument(documentName) as ISqlDocument;
      if (document == null)
        document = ServiceManager.Documents.NewSqlDocument(documentName, sql);
      document.Text = sql;
      document.Views["Data"] = new DataDocumentView(table, firstRecord, readOnly);
      name = document.Moniker;
      if (activate && document.Window != null)
        document.Window.Activate();
      return document;
    }
  }

  /// <summary>
  /// Opens the objects whose monikers DocumentUtils made: a SQL document with the object's script.
  /// </summary>
  [Guid("09C4ABD5-AE76-4280-A5CB-96E686296D2F")]
  internal sealed class ObjectEditorFactory : IEditorFactory, IDbObjectFactory
  {
    internal static readonly ObjectEditorFactory Instance = new ObjectEditorFactory();

    public Guid ObjectEditorFactoryId => GetType().GUID;

    public IDocument CreateDocument(string moniker)
    {
      IDbObject dbObject = DocumentUtils.FindObject(moniker);
      return dbObject == null ? null : ServiceManager.Documents.NewSqlDocument(moniker, dbObject.GetDdlText(null));
    }
  }

  /// <summary>
  /// The rows of a query in a grid.
  /// </summary>
  internal sealed class DataDocumentView : IDocumentView, IDataView
  {
    private readonly DataGridView grid = new DataGridView { AllowUserToAddRows = false, AllowUserToDeleteRows = false };

    public DataDocumentView(DataTable table, int firstRecord, bool readOnly)
    {
      grid.ReadOnly = readOnly;
      grid.DataSource = table;
      grid.HandleCreated += (s, e) =>
      {
        if (firstRecord < grid.Rows.Count)
          grid.FirstDisplayedScrollingRowIndex = firstRecord;
      };
    }

    public string Name => "Data";
    public Control Control => grid;

    /// <summary>The rows are read before the view is made.</summary>
    public bool IsRefreshing => false;

    public void NavigateTo(string columnName, int row)
    {
      if (row >= grid.Rows.Count || grid.Columns.Count == 0)
        return;
      DataGridViewColumn column = string.IsNullOrEmpty(columnName) ? null : grid.Columns[columnName];
      int columnIndex = column != null ? column.Index : grid.CurrentCell != null ? grid.CurrentCell.ColumnIndex : 0;
      grid.CurrentCell = grid.Rows[row].Cells[columnIndex];
    }
  }

  /// <summary>
  /// What the objects' popup menus can do.
  /// </summary>
  internal static partial class PopupProviderUtils
  {
    /// <summary>True when the database explorer of the object's connection has a window to find it in.</summary>
    public static bool CanNavigateToObject(IDbObject dbObject)
    {
      return dbObject != null && ServiceManager.GetContainer(dbObject.ConnectionSupport.Provider).Resolve<IExplorerService>().Window != null;
    }

    /// <summary>
    /// The connection support of the object a command runs on: the object itself, a connection's
    /// or a database object's; null for another object, and for a closed one unless allowClosed.
    /// </summary>
    public static IDataConnectionSupport GetConnectionSupportByObject(object instance, bool allowClosed)
    {
      IDataConnectionSupport support = instance as IDataConnectionSupport;
      if (support == null && instance is IDataConnection)
        support = ((IDataConnection)instance).ConnectionSupport;
      if (support == null && instance is IDbObject)
        support = ((IDbObject)instance).ConnectionSupport;
      return support != null && (allowClosed || support.IsOpen) ? support : null;
    }
  }
}
