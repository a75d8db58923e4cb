/*
 * Shell document that presents one database-to-version-control link in a single "Design" view. The
 * constructor builds the view host and a LinkTracker whose CategoryIdChanged event feeds this
 * document's CategoryId. AttachLink binds a link: it picks the IoC container, loads the options,
 * creates the controller and points the tracker at the link's connection. Commit, get-latest and
 * refresh go to the activity view once a link exists; other commands go to the host's current
 * content.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ActivityUi;
using DatabaseLinks;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.Shell;
using Devart.Shell.Utils;
using SytaTorDocumentView;
using SourceControlSettings;
using OperationsBase;
using SourceControl.LinkModels;

namespace SourceControlUi
{
  class SourceControlDocument : Document, IErrorProvider, ICommandTarget, IDataConnectionUser, IAboutInfo
  {
    LinkModel fModel;
    IDocumentHost fCodeView;

    string fMoniker;

    public SourceControlDocument(string moniker)
      : base(null, null, "Design")
    {
      fMoniker = moniker;
      fModel = new LinkModel();
      fCodeView = new IDocumentHost();
      fCodeView.Document = this;
      DocumentView view = new DocumentView("Design", GlossaryRes.Design, "SourceControl", "SourceControl", -1);
      view.Control = fCodeView;
      view.Visible = true;
      RegisterView(view);
      ImageId = 4317;

      this.fConnectionSupport = new LinkTracker(this);
      // The handler below copies each new category id from the tracker into this document's
      // CategoryId.
      this.fConnectionSupport.CategoryIdChanged += this.connectionSupport_CategoryIdChanged;
    }

    public override string Moniker
    {
      get { return fMoniker; }
    }

    private IIocContainer _container;

    public IIocContainer GetIocContainer()
    {
      return _container;
    }

    private void SetIocContainer(IIocContainer container)
    {
      _container = container;
    }

    public LinkModel GetModel()
    {
      return fModel;
    }

    private ActivityView ActivityView
    {
      get { return (ActivityView)fCodeView.GetViewControl(typeof(ActivityView)); }
    }

    public string ShortcutContext
    {
      get { return fCodeView.ShortcutContext; }
    }

    public override void OnClose()
    {
      base.OnClose();
      ServiceManager.ErrorList.RemoveErrors(this as IErrorProvider);
    }

    public override void OnClosing(ref SaveOptions e)
    {
      // A document source is set only by AttachLink, so these checks cover documents closed before
      // any link was attached.
      if (fCodeView != null && fCodeView.GetDocumentSource() != null)
        fCodeView.GetDocumentSource().SourceControl.Close();
      base.OnClosing(ref e);
    }

    public void AttachLink(IDatabaseToVersionControlLink aLink)
    {
      // Attaching the same link again does nothing, so the controller and connection are not
      // rebuilt.
      if (fModel.GetLinkInfo() == aLink)
        return;

      var link = (DatabaseToVersionControlLink)aLink;
      SetIocContainer(ServiceManager.GetContainer(aLink.Provider));
      fModel.SetLinkInfo(link);
      // The shared source control service must be a SourceControlOptions, or this cast throws; the
      // options come from it for this link.
      fModel.Options = ((SourceControlOptions)ServiceManager.Container.Resolve<ISourceControlService>()).GetOptions(aLink);

      fCodeView.SetDocumentSource(new SourceControlDocumentController(this, fCodeView));

      // The tracker is pointed at the link's connection, and CategoryId is seeded from it
      // directly; later changes arrive through CategoryIdChanged.
      IDataConnection connection = link.FindConnectionSupport().DataConnection;
      this.fConnectionSupport.SetConnection(connection);
      this.CategoryId = connection.CategoryId;

      Window.OnDocumentStateChanged();
    }

    public override void Load(string file)
    {
      base.Load(file);
    }

    public void SetMoniker(string newMoniker)
    {
      fMoniker = newMoniker;
    }

    protected override void Dispose(bool disposing)
    {
      // Source control is released only when disposing managed state and a controller exists,
      // before base disposal.
      if (disposing && fCodeView != null && fCodeView.GetDocumentSource() != null)
      {
        fCodeView.GetDocumentSource().ReleaseSourceControl();
      }

      base.Dispose(disposing);
    }

    void connectionSupport_CategoryIdChanged(object sender, EventArgs<Guid> e)
    {
      this.CategoryId = e.Value;
    }

    private LinkTracker fConnectionSupport;

    public IError AddError(ErrorCategory errorCategory, string text, string sourceDatabase, object textSpan)
    {
      Error error = new Error(this, errorCategory, text, this.Moniker, (TextSpan)textSpan);
      ServiceManager.ErrorList.Add(error);
      ISynchronizeInvoke syncInvoke = ServiceManager.SyncInvoke;
      Action activate = () => ServiceManager.ErrorList.Window.Activate();
      // Off the UI thread, EndInvoke waits for the marshalled activation, so AddError blocks until
      // the error list window is activated.
      if (syncInvoke.InvokeRequired)
        syncInvoke.EndInvoke(syncInvoke.BeginInvoke(activate, null));
      else
        activate();
      return error;
    }

    public bool CanNavigate(IError error)
    {
      return false;
    }

    public void NavigateToError(IError error)
    {
      throw new NotSupportedException();
    }

    public void OnRemoveError(IError error)
    {
    }

    public void RegisterCommandHandlers(string parentCommand, string name, CommandHandler doCommand, CommandHandler queryCommand)
    {
      throw new NotSupportedException();
    }

    public CommandStatus UpdateCommand(ICommand command, object args)
    {
      switch (command.Name)
      {
        case "CommitChanges":
        case "GetLatestChanges":
        case "Refresh":
          // Without an attached link, these three commands report Unsupported instead of reaching
          // the activity view.
          if (this.GetModel().GetLinkInfo() != null)
            return ActivityView.UpdateCommand(command, args);
          return CommandStatus.Unsupported;
      }

      var target = fCodeView.GetCurrentContent() as ICommandTarget;
      if (target != null)
        return target.UpdateCommand(command, args);
      return CommandStatus.Unsupported;
    }

    public CommandStatus InvokeCommand(ICommand command, object args)
    {
      switch (command.Name)
      {
        case "Refresh":
        case "CommitChanges":
        case "GetLatestChanges":
          // Switching to the activity view first makes it the current content, so the lookup below
          // hands the command to it.
          fCodeView.ShowContent(ActivityView);
          break;
      }

      var target = fCodeView.GetCurrentContent() as ICommandTarget;
      if (target != null)
        return target.InvokeCommand(command, args);
      return CommandStatus.Unsupported;
    }

    public System.Collections.Generic.IList<IDataConnection> UsedConnections
    {
      get
      {
        // Gives a one-item list holding the link's data connection, or null rather than an empty
        // list when any piece is missing.
        if (GetModel().GetLinkInfo() != null)
        {
          IDataConnectionSupport ds = this.GetModel().GetLinkInfo().FindConnectionSupport();
          if (ds != null && ds.DataConnection != null)
            return new List<IDataConnection>(new IDataConnection[] { ds.DataConnection });
        }

        return null;
      }
    }


    public string GetAboutInfo()
    {
      // A missing model or link yields a fixed message; otherwise the result is three CRLF-joined
      // lines: connection, link and repository info.
      if (this.GetModel() == null)
        return "SourceControl Model is not set.";
      if (this.GetModel().GetLinkInfo() == null)
        return "SourceControl Link is not set.";
      return string.Format(CultureInfo.InvariantCulture, "{0}\r\n{1}\r\n{2}", 
        SytaTorUtils.GetConnectionAboutInfo(this.GetModel().GetLinkInfo().FindConnectionSupport()), 
        this.GetModel().GetLinkInfo().ToString(), 
        this.GetModel().GetLinkInfo().RepositoryInfo.ToString());
    }
}
}
