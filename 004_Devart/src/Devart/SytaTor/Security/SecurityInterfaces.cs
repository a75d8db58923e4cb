using System;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Security;

namespace Devart.SytaTor
{
  /// <summary>The Security Manager as its editors see it: the connection and the tree.</summary>
  public interface ISecurityManager
  {
    IDataConnectionSupport ConnectionSupport { get; }
    /// <summary>The database that new database objects go to.</summary>
    string DatabaseName { get; }
    ISecurityDataConnectionHierarchy Hierarchy { get; }
  }

  /// <summary>Finds the objects that depend on others; a Security Manager shows no editor for such dependencies.</summary>
  public interface IDependencyExtractor
  {
  }
}

namespace Devart.SytaTor.DbObjects
{
  /// <summary>A dependency between two objects, as a node of a tree.</summary>
  public class DbDependency
  {
    public DbDependency(IDbObject dependent, IDbObject dependency)
    {
      Dependent = dependent;
      Dependency = dependency;
    }

    public IDbObject Dependent { get; private set; }
    public IDbObject Dependency { get; private set; }
  }
}

namespace Devart.SytaTor.Security
{
  /// <summary>What the right side of a Security Manager shows.</summary>
  public enum DbSecurityManagerModes
  {
    /// <summary>Nothing yet.</summary>
    Default,
    /// <summary>The editor of a new object.</summary>
    NewObject,
    /// <summary>No node is selected.</summary>
    NoObjectSelected,
    /// <summary>The editor of the selected object.</summary>
    Editor,
    /// <summary>The summary grid of the selected collection.</summary>
    Summary,
    /// <summary>Several nodes are selected.</summary>
    MultipleSelection
  }

  /// <summary>Why a Security Manager asks to save the pending changes.</summary>
  public enum SaveReason
  {
    SelectionChanging,
    ModeSwitching,
    NewObject,
    Closing
  }

  /// <summary>An editor that a Security Manager shows for one kind of object.</summary>
  public interface IDbSecurityEditor
  {
    Control Control { get; }
    DbObjectEditor DbObjectEditor { get; }
    /// <summary>Edits the object.</summary>
    void ShowObject(IDbObject dbObject);
    /// <summary>Shows the permissions the edited principal holds on the object.</summary>
    void ShowPrivileges(IDbObject dbObject);
  }

  /// <summary>A grid that a Security Manager shows for a collection of objects.</summary>
  public interface IDbObjectCollectionViewer
  {
    Control Control { get; }
    void ShowCollection(IDbObjectCollection collection);
    /// <summary>Raised when the user opens an object of the grid (double click).</summary>
    event EventHandler<EventArgs<IDbObject>> ObjectOpened;
  }

  /// <summary>Names a node of a hierarchy.</summary>
  public class NodeEventArgs : EventArgs
  {
    public NodeEventArgs(IHierarchy hierarchy, INode node)
    {
      Hierarchy = hierarchy;
      Node = node;
    }

    public IHierarchy Hierarchy { get; private set; }
    public INode Node { get; private set; }
  }

  /// <summary>The security tree of a connection: its logins and each database's principals and schemas.</summary>
  public interface ISecurityDataConnectionHierarchy : IHierarchy
  {
    IDataConnectionSupport ConnectionSupport { get; }
    bool IsRefreshing { get; }
    /// <summary>The first node that shows an object (not a collection), or null.</summary>
    INode FindFirstObject();
  }
}
