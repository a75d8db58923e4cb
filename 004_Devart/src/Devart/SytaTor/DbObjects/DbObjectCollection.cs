using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.DbObjects
{
  /// <summary>Which objects a hierarchy shows.</summary>
  public enum SchemaType
  {
    /// <summary>The objects the user made.</summary>
    Default,
    /// <summary>The objects the user made, as the main view of a manager shows them.</summary>
    MainSchema,
    /// <summary>The system objects too.</summary>
    SystemSchema,
    /// <summary>Every object.</summary>
    Full
  }

  /// <summary>The objects of one kind that an object holds, e.g. the users of a database.</summary>
  public interface IDbObjectCollection : IEnumerable
  {
    /// <summary>The kind of the objects: Login, User, DatabaseRole ...</summary>
    string ItemType { get; }
    /// <summary>What holds the collection.</summary>
    DbObject Owner { get; }
    bool Filled { get; }
    int Count { get; }
  }

  /// <summary>
  /// A collection that its owner fills from the catalog the first time its objects are asked for (or again when
  /// refreshed).
  /// </summary>
  public class DbObjectCollection : IDbObjectCollection
  {
    private readonly Func<IEnumerable<DbObject>> read;
    private readonly List<DbObject> items = new List<DbObject>();

    public DbObjectCollection(DbObject owner, string itemType, Func<IEnumerable<DbObject>> read)
    {
      Owner = owner;
      ItemType = itemType;
      this.read = read;
    }

    public string ItemType { get; private set; }
    public DbObject Owner { get; private set; }
    public bool Filled { get; private set; }

    public int Count
    {
      get { return items.Count; }
    }

    /// <summary>Reads the objects (unless they are read and no refresh is asked) and adds to children those that the schema type shows.</summary>
    public void CreateChildren(IList children, object parent, bool refresh, SchemaType schemaType, object context)
    {
      if (!Filled || refresh)
        Fill();
      if (children != null)
        foreach (DbObject item in items.Where(i => Shows(i, schemaType)))
          children.Add(item);
    }

    /// <summary>Forgets the objects: they are read again when next asked for.</summary>
    public void Reset()
    {
      items.Clear();
      Filled = false;
    }

    internal static bool Shows(DbObject dbObject, SchemaType schemaType)
    {
      return !dbObject.IsSystem || schemaType == SchemaType.SystemSchema || schemaType == SchemaType.Full;
    }

    private void Fill()
    {
      items.Clear();
      items.AddRange(read());
      Filled = true;
    }

    public IEnumerator GetEnumerator()
    {
      if (!Filled)
        Fill();
      return items.GetEnumerator();
    }
  }
}
