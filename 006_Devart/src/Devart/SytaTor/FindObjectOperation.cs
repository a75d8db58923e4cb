/*
 * Runs a caller-supplied object search as an asynchronous UI operation, on a connection that is
 * locked for the whole run, and reports progress through the status text. ConnectionSupport must
 * be set before the work starts. Setting it creates the command: DoWork fills in the command's
 * Connection, and DoCancel uses its Cancel. StatusBarText counts found objects and formats the
 * message for the current search mode.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;
using Devart.SytaTor.Data;

namespace Devart.SytaTor
{
  public class FindObjectOperation : AsyncUIOperation
  {
    private readonly FindObjectsDelegate findObjectFunc = null;
    private IDbCommandExtension command = null;
    private ObjectSearchMode searchMode = ObjectSearchMode.ByData;
    private IDataConnectionSupport connectionSupport = null;
    /// <summary>
    /// Counts the calls to StatusBarText with isFound true; it only increases here.
    /// </summary>
    private int matchCount;

    public FindObjectOperation(FindObjectsDelegate findObject, ObjectSearchMode searchMode)
    {
      this.name = "FindObject";
      this.searchMode = searchMode;
      this.findObjectFunc = findObject;
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public IDbCommandExtension Command
    {
      get { return this.command; }
      set { this.command = value; }
    }

    public int MatchCount
    {
      get { return matchCount; }
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    public IDataConnectionSupport ConnectionSupport
    {
      get { return this.connectionSupport; }

      // Assigning the same instance is ignored. A different instance replaces the command with a
      // new empty-text command created from that support.
      set
      {
        if (this.connectionSupport != value)
        {
          this.connectionSupport = value;
          this.command = this.connectionSupport.CreateCommand(string.Empty);
        }
      }
    }

    public ObjectSearchMode SearchMode
    {
      get { return this.searchMode; }
      set { this.searchMode = value; }
    }

    /// <summary>
    /// For ByData the text also names the object being searched, so a hit in dbo.Orders gives the
    /// formatted data status followed by ': dbo.Orders'. The other modes show only the count.
    /// </summary>
    public void StatusBarText(string schema, string name, bool isFound)
    {
      if (isFound)
        ++this.matchCount;

      if (this.searchMode == ObjectSearchMode.ByName)
        this.StatusText = string.Format(SR.FindObjectForm_SearchStatusName, this.matchCount);
      else if (this.searchMode == ObjectSearchMode.BySource)
        this.StatusText = string.Format(SR.FindObjectForm_SearchStatusSource, this.matchCount);
      else if (this.searchMode == ObjectSearchMode.ByData)
        this.StatusText = string.Format(SR.FindObjectForm_SearchStatusData, this.matchCount) + ": " + schema + "." + name;
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    protected override void DoWork()
    {
      this.connectionSupport.OpenFromAsyncOperation(this);
      // The locked connection is attached to the command so that DoCancel can reach it while the
      // delegate runs.
      this.command.Connection = this.connectionSupport.LockIDbConnection(null);
      try
      {
        this.findObjectFunc();
      }
      finally
      {
        // Unlocking and detaching happen even if the search throws. The connection is therefore
        // not left locked, and a later cancel sees no connection.
        this.connectionSupport.UnlockIDbConnection(this.command.Connection, false);
        this.command.Connection = null;
      }
    }

    protected override void DoCancel()
    {
      // Cancel is sent only while a connection is attached and open, which happens only inside
      // DoWork.
      if (this.Command != null && this.command.Connection != null && this.command.Connection.State == ConnectionState.Open)
        this.Command.Cancel();

      base.DoCancel();
    }
  }
}
