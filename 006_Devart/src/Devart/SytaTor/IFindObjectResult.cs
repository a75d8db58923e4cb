using System;
using System.Collections.Generic;

namespace Devart.SytaTor
{
  /// <summary>
  /// One object a search found, and what can be done with it.
  /// </summary>
  public interface IFindObjectResult
  {
    string Name { get; }
    string Schema { get; }
    /// <summary>The database of the object.</summary>
    string Owner { get; }
    /// <summary>The object that holds this one (e.g. the table of a column), or null.</summary>
    string OwnerObject { get; }
    string ObjectType { get; }
    string FullName { get; }
    int ImageIndex { get; }
    int MatchesCount { get; }
    /// <summary>The row of the data preview the user is at.</summary>
    int Position { get; set; }
    string MatchData { get; }
    /// <summary>The matching lines of the source: 1-based line number and line text.</summary>
    IEnumerable<Tuple<int, string>> DDLMatches { get; }
    string GenerateDDL();
    bool Drop();
    void Navigate();
    void NavigateToSource(ObjectSearchMode searchMode);
    void Edit(ObjectSearchMode searchMode);
    IDbObject CreateDbObject();
  }
}
