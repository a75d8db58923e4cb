using Devart.Shell;

namespace Devart.SytaTor
{
  /// <summary>
  /// An object of a database: a table, a procedure, a column of a table, a user ...
  /// </summary>
  public interface IDbObject
  {
    string Name { get; }
    /// <summary>The kind of the object: Table, View, Column, Login, User, DatabaseRole, Schema ...</summary>
    string ObjectType { get; }
    /// <summary>The name of what holds the object: the table of a column, else the database (null for a server's object).</summary>
    string Owner { get; }
    /// <summary>The schema of a schema-scoped object (and of its columns), else null.</summary>
    string SchemaName { get; }
    /// <summary>True for the objects the server makes itself.</summary>
    bool IsSystem { get; }
    /// <summary>The quoted name with its database, schema and owner, e.g. [Shop].[dbo].[Orders].</summary>
    string FullName { get; }
    /// <summary>The object that holds this one (the table of a column or trigger), or null.</summary>
    IDbObject OwnerObject { get; }
    IDataConnectionSupport ConnectionSupport { get; }
    IServerInformation ServerInformation { get; }
    /// <summary>What tells this object from every other object of its connection.</summary>
    object GetObjectId();
    /// <summary>The path of the object in the connection's object tree.</summary>
    string GetPath();
    /// <summary>Reads the object from the catalog, again when refresh is true.</summary>
    void Describe(bool refresh, object context);
    /// <summary>The script that creates the object; empty when it has none.</summary>
    string GetDdlText(object options);
    /// <summary>The script that creates the object, as the server of the information writes it.</summary>
    string GetDdlText(object options, IServerInformation serverInformation);
    /// <summary>A copy of the object, held by the new owner.</summary>
    IDbObject CloneTo(IDbObject newOwner);
  }

  /// <summary>A column of a table or view.</summary>
  public interface IDbColumn : IDbObject
  {
  }

  /// <summary>A database of a server.</summary>
  public interface IDatabase : IDbObject
  {
    string CollationName { get; }
  }

  /// <summary>A stored procedure.</summary>
  public interface IDbProcedure : IDbObject
  {
  }

  /// <summary>Reads objects from the catalog.</summary>
  public interface IDbObjectDescriber
  {
    void DescribeSingleObject(IDbObject dbObject);
  }

  /// <summary>Builds the navigation path of an object.</summary>
  public interface IDbObjectPathBuilder
  {
    NavigationPath BuildPath(IDbObject dbObject);
  }

  /// <summary>An object that the summary window can show.</summary>
  public interface ISummaryObject
  {
  }

  public enum SummaryTypes
  {
    DDL
  }

  /// <summary>The content of the summary window.</summary>
  public interface ISummaryWindowControl
  {
    void ShowSummaryObject(ISummaryObject summaryObject, SummaryTypes summaryType);
  }

  /// <summary>The view of a document that shows the rows of a query.</summary>
  public interface IDataView
  {
    /// <summary>True while the rows are being read.</summary>
    bool IsRefreshing { get; }
    /// <summary>Moves to the cell of the column in the row (0-based); an empty column name keeps the column.</summary>
    void NavigateTo(string columnName, int row);
  }
}
