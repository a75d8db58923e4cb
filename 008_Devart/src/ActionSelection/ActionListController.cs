/*
 * Keeps the wizard's list of available extended-event actions in step with its current connection
 * and tracks which of them are checked. LoadActions shows a waiting state and starts a
 * BackgroundWorker only when the connection object has changed or the list is empty. OnDoWork runs
 * LoadActionsCore, which rebuilds Actions from ExtendedEventsRepository sorted by name and keeps
 * earlier checks. OnRunWorkerCompleted then enables Next or shows an error. SetView must be called
 * before LoadActions, because View() is dereferenced there. ResetToDefaultSettings re-checks the
 * items named by the active or default template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Devart;
using Devart.SytaTor.SqlServer.Trace;
using Devart.SytaTor;
using Devart.Shell.Controls;
using ActionMenus;
using ExtendedEventsCatalog;
using Presentation;

namespace ActionSelection
{
  internal class ActionListController
  {
    /// <summary>
    /// Cleared and refilled by LoadActionsCore on the worker thread.
    /// </summary>
    IList<ActionMenuItem> actions;
    IWizardStep view;
    TraceWizardController presenter;
    /// <summary>
    /// Connection the list was last loaded for. It is compared by reference, so a distinct but
    /// equal connection object still forces a reload.
    /// </summary>
    IDataConnection lastConnection;
    BackgroundWorker worker;


    public ActionListController(TraceWizardController presenter)
    {
      Guard.ArgumentNotNull(presenter, "presenter");
      this.presenter = presenter;
      Actions = new List<ActionMenuItem>();
      worker = new BackgroundWorker();
      worker.WorkerSupportsCancellation = true;
      worker.DoWork += this.OnDoWork;
      worker.RunWorkerCompleted += this.OnRunWorkerCompleted;
    }

    public IWizardStep View()
    {
      return view;
    }

    public void SetView(IWizardStep view)
    {
      this.view = view;
    }

    public IList<ActionMenuItem> Actions
    {
      get { return actions; } 
      private set { actions = value; }
    }

    public bool HasActionsForConnection()
    {
      return Actions.Count > 0 && object.ReferenceEquals(presenter.GetConnection(), lastConnection);
    }
    
    public void LoadActions()
    {
      if (NeedsReload())
      {
        // A second request while loading is dropped; the waiting state from the first request
        // stays shown.
        if (worker.IsBusy)
          return;

        View().BeginWaiting ();
        presenter.SetNextButtonEnabled(false);
        worker.RunWorkerAsync();
      }
      else
      {
        presenter.SetNextButtonEnabled(true);
        View().OnReady();
      }
    }

    public bool NeedsReload()
    {
      return (!object.ReferenceEquals(presenter.GetConnection(), lastConnection)) || Actions.Count == 0;
    }

    public bool HasCheckedActions()
    {            
      if (!presenter.GetWizard().HasPageView("Actions"))
        return false;

      // While the worker runs, the list may be half rebuilt, so this reports no checked actions.
      if (worker.IsBusy)
        return false;

      var act = Actions.Any(a => a.Checked);
      return act;
    }        

    public void CancelLoading()
    {
      if (worker.IsBusy)
        worker.CancelAsync();        
    }

    public bool IsLoading()
    {
      return worker.IsBusy;
    }

    public void UncheckAll()
    {
      var _actions = Actions;
      for (int i = 0; i < _actions.Count; i++)
      {
        if (_actions[i].Checked)
          _actions[i].Checked = false;
      }
    }

    public ActionMenuItem FindActionItem(Devart.SytaTor.SqlServer.Trace.Template.XmlAction action)
    {
      // Module id is compared ignoring case, the other fields ordinally; the template's
      // PackageName is matched against the item's display name.
      return Actions.FirstOrDefault(a => string.Equals(a.GetModuleId(), action.ModuleId, StringComparison.OrdinalIgnoreCase) &&
                                         string.Equals(a.GetDisplayName(), action.PackageName, StringComparison.Ordinal) &&
                                         string.Equals(a.GetActionName(), action.Name, StringComparison.Ordinal));
    }

    internal void ResetToDefaultSettings()
    {            
      // With an active template, every check is cleared first. Without one, checks change only if
      // a default template exists. Template actions with no matching item are skipped.
      if (presenter.IsTemplateActive())
      {
        UncheckAll();    
        var el = (Devart.SytaTor.SqlServer.Trace.Template.ProfilerTemplate)presenter.GetTraceSettings().GetSelectedTemplate();

        foreach (var action in el.Session.Actions)
        {
          var act = FindActionItem(action);

          if (act != null)
            act.Checked = true;
        }
      }
      else
      {                    
        var template = presenter.GetTraceSettings().GetDefaultTemplate();
        if (template != null)
        {
          UncheckAll();

          foreach (var action in template.Session.Actions)
          {
            var act = FindActionItem(action);

            if (act != null)
              act.Checked = true;
          }
        }
      }
    }
    
    private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // A cancelled load, or a presenter already loaded, returns before EndWaiting, leaving the
      // view state as it is.
      if (e.Cancelled || presenter.IsLoaded())
        return;
      View().EndWaiting();
      if (e.Error == null)
      {
        presenter.SetNextButtonEnabled(true);
        View().OnReady();
        return;
      }
      presenter.ShowErrorDialog(View(), e.Error);
    }

    private void LoadActionsCore(IDataConnection connection)
    {
      Guard.ArgumentNotNull(connection, "connection");

      // Recorded before loading, so a failure after Clear leaves an empty list and NeedsReload
      // still returns true.
      lastConnection = connection;
      var s = connection.ConnectionSupport;
      
      // Checked items are snapshotted before Clear. For example, if package p action a was
      // checked, the new item for p/a is checked again.
      var act = Actions.Where(a => a.Checked).Select(a => (ActionDefinition)a).ToArray();

      Actions.Clear();

      var checker = new ExtendedEventsRepository(s);

      // The repository is built on the connection support before it is opened here.
      if (!s.IsOpen)
        s.Open();
      
      foreach (var action in checker.GetActions().OrderBy(a => a.Name))
      {
        Actions.Add(new ActionMenuItem(action, presenter.GetTemplateCatalog()) { Checked = act.Any(ca => string.Equals(ca.GetPackageName(), action.GetPackageName(), StringComparison.Ordinal) && string.Equals(ca.Name, action.Name, StringComparison.Ordinal)) });              
      }
    }

    private void OnDoWork(object sender, DoWorkEventArgs e)
    {
      LoadActionsCore(presenter.GetConnection());
      // Cancellation is only reported once the load has finished; it does not interrupt the load.
      e.Cancel = ((BackgroundWorker)sender).CancellationPending;
    }    
  }
}
