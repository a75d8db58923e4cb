using System;
using System.Collections.Generic;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;

namespace Devart.SytaTor
{
  /// <summary>
  /// How a search matches text.
  /// </summary>
  public class FindOptions
  {
    public bool MatchCase { get; set; }
    public bool MatchWholeWord { get; set; }
    /// <summary>* stands for any text and ? for any one character.</summary>
    public bool UseWildCards { get; set; }
  }

  /// <summary>
  /// Finds the objects of a connection's databases by name, by source text or by their data.
  /// </summary>
  public interface IDbObjectFindProvider
  {
    IDataConnectionSupport ConnectionSupport { get; set; }
    /// <summary>The text to find.</summary>
    string FindWhat { get; set; }
    FindOptions FindOptions { get; }
    /// <summary>The databases to search.</summary>
    IEnumerable<string> OwnerObjects { get; set; }
    /// <summary>Raised on the UI thread for each object found.</summary>
    event EventHandler<EventArgs<IFindObjectResult>> ObjectFound;
    string[] GetAvailableDatabases();
    bool IsSystemDatabase(string database);
    bool GetObjectsForDataSearch(string owner, IAsyncOperation asyncCallback, out IEnumerable<string> tables, out IEnumerable<string> views);
    /// <summary>The search of FindWhat in OwnerObjects, not started; its Completed tells its end.</summary>
    FindObjectOperation CreateSearchOperation(ObjectSearchMode mode);
  }
}
