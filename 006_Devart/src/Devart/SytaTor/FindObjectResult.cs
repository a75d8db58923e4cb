/*
 * Represents one hit of an object search and the actions a user can take on it: show its DDL, drop
 * it, locate it in the object tree, or open it in an editor. Each action rebuilds the database
 * object from the stored DbObjectInfo through the connection support, so an unresolvable object
 * yields null and the action returns or warns. DDL text is shared through an optional ITextCache
 * keyed by object id. Data hits open a query filtered by the stored SQL patterns and then scroll
 * to Position, and source hits mark each regex match in the code editor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.SytaTor;
using System.Text.RegularExpressions;
using System.Linq;

namespace Devart.SytaTor
{
  public class FindObjectResult : IFindObjectResult
  {
    private IDataConnectionSupport connectionSupport = null;
    private int position;
    private string matchData;
    private int matchesCount;
    /// <summary>
    /// Holds pairs of a line number, which Edit treats as one-based, and that line's text. The list
    /// is empty unless the third constructor supplies it.
    /// </summary>
    private IEnumerable<Tuple<int, string>> ddlMatches;
    /// <summary>
    /// Holds the SQL conditions that are joined with OR to filter the data query in Edit. Only the
    /// first constructor sets it, so other results get no WHERE clause.
    /// </summary>
    private IDictionary<string, string> sqlPatterns;
    private DbObjectInfo info = null;
    private int imageIndex;
    private ITextCache cache = null;
    private bool isInvalidObject = false;
    /// <summary>
    /// Stores the name of the data document whose loading is awaited; AsyncCompleted reads it.
    /// </summary>
    private string dataDocumentName;

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public FindObjectResult(IDataConnectionSupport connectionSupport, DbObjectInfo info, int matchesCount,
      Dictionary<string, string> sqlPatterns, ITextCache cache)
    {
      this.matchesCount = matchesCount;
      this.cache = cache;
      this.connectionSupport = connectionSupport;
      this.info = info;
      this.ddlMatches = new List<Tuple<int, string>>();
      this.sqlPatterns = sqlPatterns;
      this.imageIndex = connectionSupport.DbObjectNodeFactory.GetNodeImageIndex(info.DbType);
    }

    /// <summary>
    /// Used when the matching text itself is known; MatchData then returns that text directly.
    /// </summary>
    public FindObjectResult(IDataConnectionSupport connectionSupport, DbObjectInfo info, string matchData, ITextCache cache)
    {
      this.cache = cache;
      this.connectionSupport = connectionSupport;
      this.info = info;
      this.matchesCount = 0;
      this.matchData = matchData;
      this.ddlMatches = new List<Tuple<int, string>>();
      this.imageIndex = connectionSupport.DbObjectNodeFactory.GetNodeImageIndex(info.DbType);
    }

    /// <summary>
    /// Used for source hits. matchData is empty here, so MatchData also falls back to the cache.
    /// </summary>
    public FindObjectResult(IDataConnectionSupport connectionSupport, DbObjectInfo info, IEnumerable<Tuple<int, string>> ddlMatches, ITextCache cache)
    {
      this.cache = cache;
      this.connectionSupport = connectionSupport;
      this.info = info;
      this.matchesCount = 0;
      this.matchData = string.Empty;
      this.ddlMatches = ddlMatches;
      this.imageIndex = connectionSupport.DbObjectNodeFactory.GetNodeImageIndex(info.DbType);
    }

    public string Name
    {
      get
      {
        return info.Name;
      }
    }

    public string Schema
    {
      get
      {
        return info.Schema;
      }
    }

    public string Owner
    {
      get
      {
        return info.Database;
      }
    }

    public string OwnerObject
    {
      get
      {
        return info.OwnerObjectName;
      }
    }

    public string OwnerObjectType
    {
      get
      {
        return info.OwnerObjectType;
      }
    }

    public string ObjectType
    {
      get
      {
        return info.DbType;
      }
    }

    public string FullName
    {
      get
      {
        return info.FullName;
      }
    }

    public int MatchesCount
    {
      get { return matchesCount; }
    }

    /// <summary>
    /// Record position of the match. Edit uses it to choose the page to load and to scroll the data
    /// view.
    /// </summary>
    public int Position
    {
      get { return position; }
      set { position = value; }
    }

    public string MatchData
    {
      get
      {
        // Stored match text takes precedence; otherwise the cached text of the object is used.
        // MatchData never fills the cache itself, so the result stays empty until something has
        // added the text.
        if (!string.IsNullOrEmpty(matchData))
        {
          return matchData;
        }
        if (this.cache == null)
        {
          return string.Empty;
        }
        IDbObject dbObj = this.CreateDbObject();
        if (dbObj == null)
        {
          return string.Empty;
        }
        return this.cache.GetObjectText(dbObj.GetObjectId());
      }
    }

    public IEnumerable<Tuple<int, string>> DDLMatches
    {
      get { return ddlMatches; }
    }

    public int ImageIndex
    {
      get { return imageIndex; }
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("Microsoft.Usage", "CA1806")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public string GenerateDDL()
    {
      // An object owned by a table is replaced by that table, so both the cache key and the script
      // belong to the table.
      IDbObject dbObj = this.CreateDbObject();
      if (dbObj == null)
      {
        return string.Empty;
      }
      if (dbObj.OwnerObject != null && dbObj.OwnerObject is IDbTable)
      {
        dbObj = dbObj.OwnerObject;
      }
      if (this.cache != null)
      {
        string s = this.cache.GetObjectText(dbObj.GetObjectId());
        if (!string.IsNullOrEmpty(s))
        {
          {
            return s;
          }
        }
      }
      // A cache hit needs no connection; only script generation requires an open one.
      if (!this.TryConnect())
      {
        return string.Empty;
      }

      IIocContainer iocContainer = ServiceManager.GetContainer(dbObj.ConnectionSupport.Provider);
      // DescribeSingleObject runs before the script is requested, so the generator works from the
      // described object.
      iocContainer.Resolve<IDbObjectDescriber>().DescribeSingleObject(dbObj);
      IComparisonService comparer = iocContainer.Resolve<IComparisonService>();
      ISchemaComparisonOptions compareOptions = comparer.Container.Resolve<ISchemaComparisonOptions>();
      iocContainer.Resolve<IDbObjectScriptGenerationHelper>().TuneSynchronizationOptions(compareOptions);
      // Each option is set only if the provider's options support it: sub-schema prefixes are
      // turned on, comments are excluded, and constraint system names are not ignored.
      if (compareOptions.IsOptionSupported("UseSubSchemaNamePrefix"))
      {
        compareOptions.SetValue("UseSubSchemaNamePrefix", true);
      }

      if (compareOptions.IsOptionSupported("ExcludeComments"))
        compareOptions.SetValue("ExcludeComments", true);

      if (compareOptions.IsOptionSupported("IgnoreConstraintSystemNames"))
      {
        compareOptions.SetValue("IgnoreConstraintSystemNames", false);
      }
      string ddl;
      try
      {
        // When the comparer throws NotSupportedException, the object's own DDL text is used
        // instead. Any other exception reaches the caller.
        ddl = comparer.GetAlterScript(dbObj, null, compareOptions, true, false, true);
      }
      catch (NotSupportedException)
      {
        ddl = dbObj.GetDdlText(null);
      }
      // The script is cached under the same id that was read above, so a later call or MatchData
      // returns it without a connection.
      if (this.cache != null)
      {
        this.cache.AddObject(dbObj.GetObjectId(), ddl);
      }
      return ddl;
    }

    public bool IsInvalidObject
    {
      get { return isInvalidObject; }
      set { isInvalidObject = value; }
    }

    /// <summary>
    /// Returns false when the object cannot be recreated; otherwise it returns the result of the
    /// hierarchy's delete.
    /// </summary>
    public bool Drop()
    {
      DbObject dbObj = this.GetDbObject();
      if (dbObj == null)
      {
        return false;
      }
      return dbObj.ConnectionSupport.Hierarchy.DeleteObject(dbObj, true);
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void Navigate()
    {
      if (!this.TryConnect())
      {
        return;
      }

      DbObject dbObj = this.GetDbObject();
      if (dbObj == null)
      {
        ServiceManager.Messages.ShowWarning(null, string.Format(CultureInfo.CurrentCulture, DbErrorsRes.ObjectNotExists, FullName));
        return;
      }
      INode node = null;
      // The wait indicator is stopped in finally, so every return inside the try block still
      // clears it.
      ServiceManager.Wait.Start();
      try
      {
        IIocContainer iocContainer = ServiceManager.GetContainer(dbObj.ConnectionSupport.Provider);
        // Providers that register both a path builder and a navigator use path navigation; all
        // others expand the explorer hierarchy directly.
        if (iocContainer.IsRegistered<INavigable>() && iocContainer.IsRegistered<IDbObjectPathBuilder>())
        {
          NavigationPath path = iocContainer.Resolve<IDbObjectPathBuilder>().BuildPath(dbObj);
          if (path != null)
          {
            NavigationResult result = iocContainer.Resolve<INavigable>().Navigate(path, null);
            // A NotFound result shows a warning only when it carries a message; otherwise nothing
            // is shown.
            if (result.Status == NavigationStatus.NotFound && !string.IsNullOrEmpty(result.Message))
            {
              ServiceManager.Messages.ShowWarning(null, result.Message);
              return;
            }
          }
        }
        else
        {
          if (!PopupProviderUtils.CanNavigateToObject(dbObj))
          {
            ServiceManager.Messages.ShowWarning(null, string.Format(CultureInfo.CurrentCulture, SR.FindObjectForm_CannotFindObject, FullName));
            return;
          }
          IHierarchy hierarchy = dbObj.ConnectionSupport.Hierarchy;
          if (hierarchy != null)
          {
            node = hierarchy.ExpandPath(dbObj.GetPath(), false, true, true);
            // If the path cannot be expanded yet, the object is described and the path is expanded
            // once more before the warning is shown.
            if (node == null)
            {
              dbObj.Describe(true, null);
              node = hierarchy.ExpandPath(dbObj.GetPath(), false, true, true);
            }
            if (node != null)
            {
              node.ParentHierarchy.HierarchyWindow.SelectNode(node, true);
              ServiceManager.Windows.FindToolWindow(ToolWindows.Explorer).Activate();
              return;
            }
            ServiceManager.Messages.ShowWarning(null, string.Format(CultureInfo.CurrentCulture, DbErrorsRes.ObjectNotExists, FullName));

          }
        }
      }
      finally
      {
        ServiceManager.Wait.Stop();
      }
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public void NavigateToSource(ObjectSearchMode searchMode)
    {
      // Without the DbObjectEditors feature, only summary objects show their DDL in the Summary
      // window, and all other objects fall back to Navigate. With the feature, Edit handles the
      // given mode.
      if (!ServiceManager.Container.IsRegistered<IFeature>("DbObjectEditors"))
      {
        IDbObject dbObj = this.CreateDbObject();
        ISummaryObject summaryObj = dbObj as ISummaryObject;
        if (summaryObj == null)
        {
          this.Navigate();
          return;
        }
        if (!PopupProviderUtils.CanNavigateToObject(dbObj))
        {
          ServiceManager.Messages.ShowWarning(ServiceManager.MainWindow, string.Format(DbErrorsRes.CannotNavigateToDbObject, dbObj.FullName));
          return;
        }
        var wnd = ServiceManager.Windows.FindToolWindow(ToolWindows.Summary);
        (wnd.HostedControl as ISummaryWindowControl).ShowSummaryObject(summaryObj, SummaryTypes.DDL);
      }
      else
      {
        this.Edit(searchMode);
      }
    }
    /// <summary>
    /// Runs after the data document's asynchronous load. It first unsubscribes itself so it fires
    /// once, then finds the document by the stored name and scrolls its data view to this result's
    /// Position.
    /// </summary>
    private void AsyncCompleted(object d, EventArgs e)
    {
      (d as IAsyncSqlOperation).Completed -= this.AsyncCompleted;
      string docName = this.dataDocumentName;
      docName = FileUtils.ValidateDocumentName(docName);
      IDocument document = ServiceManager.Documents.FindDocument(docName);
      if (document == null)
      {
        return;
      }
      (document.Views["Data"].Control as IDataView).NavigateTo(Name, Position);
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Devart.Shell.Common.UI.LightEditorBuilder")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void Edit(ObjectSearchMode searchMode)
    {
      if (!TryConnect())
      {
        return;
      }

      IDbObject dbObj = this.CreateDbObject();
      if (dbObj == null)
      {
        ServiceManager.Messages.ShowWarning(null, string.Format(DbErrorsRes.ObjectNotExists, FullName));
        return;
      }

      if (searchMode == ObjectSearchMode.ByData)
      {
        string docName = FileUtils.ValidateDocumentName(dbObj.FullName + "(found data)");
        // recordCount rounds Position down to a page boundary so that the page holding the match
        // is requested. For example, Position 250 with PageLength 100 gives 200.
        int recordCount = (Position / Convert.ToInt32(ServiceManager.Options.GetValue("DataEditor", "PageLength"))) * Convert.ToInt32(ServiceManager.Options.GetValue("DataEditor", "PageLength"));
        // The query selects all rows of the object, filtered by GenerateWhereClause. RetrieveData
        // may change docName through ref, and that changed value is what AsyncCompleted later
        // looks up.
        ISqlDocument document = DocumentUtils.RetrieveData(dbObj, null, docName,
          String.Format("SELECT * FROM {0}", dbObj.FullName) + " " + GenerateWhereClause(this.sqlPatterns), recordCount, false, ref docName, false, true);
        if (document != null)
        {
          IDataView view = document.Views["Data"].Control as IDataView;
          // While the view is still refreshing, navigation waits for the operation's Completed
          // event; otherwise it happens at once.
          if (view.IsRefreshing)
          {
            this.dataDocumentName = docName;
            document.AsyncSqlOperation.Completed += AsyncCompleted;
          }
          else
          {
            view.NavigateTo(string.Empty, Position);
          }

          // A document without a window gets one before its Data view is activated.
          if (document.Window == null)
          {
            ServiceManager.Windows.CreateDocumentWindow(document);
          }
          document.Window.ActiveView = document.Views["Data"];
        }
      }
      else if (searchMode == ObjectSearchMode.BySource)
      {
        string url = DocumentUtils.GenerateObjectMoniker(dbObj);
        // Without a moniker there is no editor to open, so nothing more happens.
        if (url != string.Empty)
        {
          IDocumentWindow w = ServiceManager.UIShell.OpenEditor(url, "Code",
            dbObj.ConnectionSupport.Factory.ObjectEditorFactoryId, null, null, null, true);
          if (w != null)
          {
            IDocumentView view = w.Document.Views["Code"];
            if (view != null)
            {
              if (w.ActiveView != view)
                w.ActiveView = view;
              w.Activate();
              var editor = (ITextEditor)view.Control;
              var finder = ServiceManager.GetContainer(this.connectionSupport.Provider).Resolve<IDbObjectFindProvider>();
              // The regex is rebuilt from the current settings of the provider's find service; it
              // is not stored with the result.
              RegexOptions regexOptions = RegexOptions.None;
              if (!finder.FindOptions.MatchCase)
              {
                regexOptions |= RegexOptions.IgnoreCase;
              }
              bool useWildCards = finder.FindOptions.UseWildCards;
              string regexpPattern = MiscUtils.GetRegexpPattern(finder.FindWhat, useWildCards, finder.FindOptions.MatchWholeWord, false);
              // Every regex match in every stored line becomes a search marker on line index Item1
              // - 1, so Item1 3 marks line index 2. The caret moves only to the very first match.
              if (ddlMatches != null && ddlMatches.Count() > 0)
              {
                bool firstMarkerSet = true;
                foreach (var tuple in ddlMatches)
                {
                  foreach (Match match in Regex.Matches(tuple.Item2, regexpPattern, regexOptions))
                  {
                    editor.Markers.Add(TextMarkerType.SearchMatch,
                      new TextSpan(match.Index, tuple.Item1 - 1,
                        match.Index + match.Length, tuple.Item1 - 1));
                    if (firstMarkerSet)
                    {
                      editor.CaretPosition = new System.Drawing.Point(match.Index, tuple.Item1 - 1);
                      firstMarkerSet = false;
                    }
                  }
                }
              }
            }
          }
        }
      }
      else
      {
        // In the remaining modes, an object that has an owner is edited through that owner.
        if (dbObj.OwnerObject != null)
        {
          DocumentUtils.EditObject(null, dbObj.OwnerObject, false);
        }
        else
        {
          DocumentUtils.EditObject(null, dbObj, false);
        }
      }
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private bool TryConnect()
    {
      // Returns false when there is no connection support or data connection, or when opening is
      // cancelled. Other exceptions from Open propagate to the caller.
      if (this.connectionSupport == null || this.connectionSupport.DataConnection == null)
      {
        return false;
      }

      try
      {
        if (!this.connectionSupport.IsOpen)
          this.connectionSupport.Open();
      }
      catch (OperationCanceledException)
      {
        return false;
      }
      // The result reflects the state after the attempt, so an Open that leaves the connection
      // closed still returns false.
      return this.connectionSupport.IsOpen;
    }

    public IDbObject CreateDbObject()
    {
      return GetDbObject();
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private DbObject GetDbObject()
    {
      try
      {
        // UniqueKey results are created as Index objects. Any exception gives null, and so does a
        // created object that is not a DbObject.
        return this.connectionSupport.CreateObjectByType(FullName, true, false, true, OwnerObjectType,
            ObjectType == "UniqueKey" ? "Index" : ObjectType) as DbObject;
      }
      catch
      {
        return null;
      }
    }

    private string GenerateWhereClause(IDictionary<string, string> sqlPatterns)
    {
      // Null or empty patterns yield an empty string, which leaves the query unfiltered.
      if (sqlPatterns == null || sqlPatterns.Count == 0)
        return string.Empty;

      StringBuilder sb = new StringBuilder();
      sb.Append(Environment.NewLine);
      sb.Append("WHERE ");

      // Patterns are joined on new lines with OR. For example, values a = 1 and b = 2 give a
      // newline, 'WHERE a = 1', a newline, then 'OR b = 2'.
      bool needOR = false;
      foreach (string sqlPattern in sqlPatterns.Values)
      {
        if (needOR)
        {
          sb.Append(Environment.NewLine);
          sb.Append("OR ");
        }
        else
          needOR = true;

        sb.Append(sqlPattern);
      }

      return sb.ToString();
    }
  }
}
