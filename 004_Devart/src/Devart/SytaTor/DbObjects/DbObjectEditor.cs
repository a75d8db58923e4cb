using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Common;
using Devart.SytaTor.Compare;
using Devart.SytaTor.IDE;

namespace Devart.SytaTor.DbObjects
{
  /// <summary>A page of an object editor: its name, caption, image, help and the class of its control.</summary>
  public class EditorPageInfo
  {
    public EditorPageInfo(string name, string caption, string description, int imageId, Type editorPageType)
    {
      Name = name;
      Caption = caption;
      Description = description;
      ImageId = imageId;
      EditorPageType = editorPageType;
    }

    public string Name { get; private set; }
    public string Caption { get; set; }
    public string Description { get; set; }
    public int ImageId { get; set; }
    public string HelpKeyword { get; set; }
    public Type EditorPageType { get; set; }
    /// <summary>The page, once it is shown; null before.</summary>
    public IEditorPage EditorPage { get; internal set; }
  }

  /// <summary>
  /// Edits a copy (the local object) of a database object through its pages. The changes are scripted by comparing
  /// the local object with the object as the server holds it, and applied by running the script.
  /// </summary>
  public class DbObjectEditor
  {
    protected readonly Dictionary<string, EditorPageInfo> editorPages = new Dictionary<string, EditorPageInfo>();
    protected DbObject localObject;
    private IDbObject dbObject;
    private ISchemaComparisonOptions synchronizationOptions;

    public DbObjectEditor(IIocContainer container)
    {
      IocContainer = container;
    }

    public IIocContainer IocContainer { get; private set; }

    /// <summary>The copy of the object that the pages change.</summary>
    public DbObject LocalObject => localObject;

    /// <summary>The page the user sees.</summary>
    public IEditorPage ActiveEditorPage { get; set; }

    /// <summary>The tree the edited object is shown in, if any.</summary>
    public virtual IHierarchy Hierarchy => null;

    /// <summary>Raised when a page has changed the object.</summary>
    public event EventHandler Changed;

    /// <summary>True while a page holds changes.</summary>
    public bool Modified => editorPages.Values.Any(p => p.EditorPage != null && p.EditorPage.State == PageState.Changed);

    /// <summary>The object as the server holds it.</summary>
    public IDbObject GetDbObject()
    {
      return dbObject;
    }

    /// <summary>The page with the name, created (and loaded) on first use.</summary>
    public IEditorPage GetPage(string name)
    {
      EditorPageInfo info;
      if (!editorPages.TryGetValue(name, out info) || info.EditorPageType == null)
        return null;
      if (info.EditorPage == null)
      {
        var page = (IEditorPage)Activator.CreateInstance(info.EditorPageType);
        page.Editor = this;
        info.EditorPage = page;
        if (localObject != null)
          LoadToControlsPage(null, page, false);
      }
      return info.EditorPage;
    }

    public virtual void Initialize(IDbObject dbObject, IDbObjectDocument sourceDocument)
    {
      SetObject(dbObject);
    }

    /// <summary>Edits the object anew (read again from the catalog when reDescribe); the pages drop their changes.</summary>
    public virtual void Reload(IDbObject dbObject, bool reDescribe)
    {
      if (reDescribe && !((DbObject)dbObject).IsNotCreated)
        dbObject.Describe(true, null);
      SetObject(dbObject);
    }

    private void SetObject(IDbObject value)
    {
      dbObject = value;
      localObject = (DbObject)((DbObject)value).Clone();
      foreach (EditorPageInfo info in editorPages.Values.Where(i => i.EditorPage != null))
        LoadToControlsPage(null, info.EditorPage, false);
    }

    /// <summary>Shows the local object in the page; its changes are dropped.</summary>
    protected void LoadToControlsPage(object sender, IEditorPage page, bool activate)
    {
      page.State = PageState.NotChanged;
      page.LoadToControls(localObject);
      if (activate)
        ActiveEditorPage = page;
    }

    /// <summary>Called by a page that has changed the object.</summary>
    public virtual void OnPageChanged(IEditorPage page)
    {
      Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The options of the scripts, tuned for this editor when first asked for.</summary>
    public ISchemaComparisonOptions SynchronizationOptions
    {
      get
      {
        if (synchronizationOptions == null && IocContainer.IsRegistered<ISchemaComparisonOptions>())
        {
          synchronizationOptions = IocContainer.Resolve<ISchemaComparisonOptions>();
          TuneSynchronizationOptions(synchronizationOptions);
        }
        return synchronizationOptions;
      }
    }

    public IComparisonService ComparisonService
    {
      get { return IocContainer.IsRegistered<IComparisonService>() ? IocContainer.Resolve<IComparisonService>() : null; }
    }

    protected virtual void TuneSynchronizationOptions(IOptionGroup options)
    {
      TuneMinimalSynchronizationOptions(options);
    }

    /// <summary>An editor's script has no header and reads the objects it changes in one isolation level.</summary>
    protected virtual void TuneMinimalSynchronizationOptions(IOptionGroup options)
    {
      options.SetValue("GenerateScriptHeader", false);
      options.SetValue("AddTransactionIsolationLevel", true);
      options.SetValue("TransactionIsolationLevel", SyncTransactionIsolationLevel.RepeatableRead);
    }

    /// <summary>The script that creates the object as edited.</summary>
    public virtual string GetCurrentDdlText(bool toUpdateDatabase)
    {
      if (ComparisonService != null)
        return ComparisonService.GetAlterScript(new List<IDbObject> { LocalObject }, new List<IDbObject>(), SynchronizationOptions, true, false, true);
      return LocalObject.GetAlterText(null);
    }

    /// <summary>The script that makes the object as the server holds it like the object as edited.</summary>
    public virtual string GetCurrentAlterText(bool toUpdateDatabase)
    {
      if (ComparisonService != null)
        return ComparisonService.GetAlterScript(new List<IDbObject> { LocalObject }, new List<IDbObject> { GetDbObject() }, SynchronizationOptions, true, false, true);
      return LocalObject.GetAlterText(GetDbObject());
    }

    /// <summary>Asks the pages whether their changes can be applied.</summary>
    public virtual bool ConfirmApplyChanges()
    {
      return true;
    }

    protected virtual void ExecuteApplyChangesScript(IDbScript script)
    {
      script.Execute();
    }

    /// <summary>
    /// Runs the script of the changes on the server (in the connection's database, which it keeps), then the pages
    /// hold no changes. False when the changes can't be applied.
    /// </summary>
    public bool ApplyChanges()
    {
      if (!ConfirmApplyChanges())
        return false;
      string text = GetCurrentAlterText(true);
      if (!string.IsNullOrWhiteSpace(text))
      {
        IDataConnectionSupport connectionSupport = LocalObject.ConnectionSupport;
        connectionSupport.Open();
        IDbScript script = connectionSupport.CreateScript(text);
        IDbConnection connection = connectionSupport.LockIDbConnection();
        try
        {
          script.Connection = connection;
          ExecuteApplyChangesScript(script);
        }
        finally
        {
          connectionSupport.UnlockIDbConnection(connection);
        }
      }
      foreach (EditorPageInfo info in editorPages.Values.Where(i => i.EditorPage != null))
        info.EditorPage.State = PageState.NotChanged;
      return true;
    }

    /// <summary>Drops the changes of the pages: they show the object as the server holds it.</summary>
    public void CancelChanges()
    {
      SetObject(dbObject);
    }
  }
}
