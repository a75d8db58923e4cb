/*
 * Sets up a trace from a wizard. It holds the wizard, the launch arguments, a settings view model
 * that owns the data connection, and four panels (events, actions, filters, columns), each built
 * with this controller. Selections are loaded either from a template (LoadFromTemplate) or from
 * launch arguments (LoadFromModel, which goes through LoadSession). BuildSessionData turns the
 * checked events, grouped filters and checked actions back into a TraceSession. The button and
 * navigation setters do nothing while the status poller runs. A pending-navigation flag is set
 * from outside and resumed by ApplyPendingChanges once the connection is not busy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Devart;
using Devart.Shell;
using Devart.Shell.Wizards;
using static Devart.Shell.ServiceManager;

using Devart.SytaTor;
using Devart.SytaTor.SqlServer.Trace.Filter;
using Devart.SytaTor.SqlServer.Trace.Template;

using ActionMenus;
using ActionSelection;
using Enums;
using Models;
using Presenters;
using RollingFileLogging;
using SqlTraceWizards;
using TraceColumnSelection;
using TraceFilterModels;
using TraceFilterSources;
using TraceProfiler;
using Tracing.Columns;
using Tracing.Comparators;
using Tracing.Operators;

namespace Presentation
{
  /// <summary>
  /// Shared hub handed to every panel; panels reach the settings, the catalog and each other
  /// through its getters.
  /// </summary>
  internal class TraceWizardController
  {
    /// <summary>
    /// Created lazily by StartStatusPolling and then reused; while it is null, IsRunning reports
    /// false.
    /// </summary>
    private StatusPoller _traceControl;

    /// <summary>
    /// Set through SetPendingNavigation and cleared by ResumePendingNavigation before it checks
    /// whether work can start.
    /// </summary>
    private bool _pendingNavigation;
    private ProfilerWizard _wizard;

    /// <summary>
    /// Only MarkLoadedAndReset sets this, always to true; nothing here sets it back to false.
    /// </summary>
    private bool _isLoaded;

    /// <summary>
    /// One formatter instance shared by every EventItem, ActionMenuItem, ColumnKey, FilterColumn
    /// and FilterComparator this controller creates.
    /// </summary>
    private NameFormatter _templateCatalog;
    private ProfilerLaunchArgs _model;
    /// <summary>
    /// Owns the connection: GetConnection, IsConnectionBusy and CanApplySettings all read it
    /// through this object.
    /// </summary>
    private TraceViewModel _traceSettings;

    private EventsPanel _eventsPanel;
    private ActionListController _actionsPanel;
    private TraceFilterPresenter _filtersPanel;
    private TraceColumnSelector _optionsPanel;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public TraceWizardController(ProfilerWizard wizard, ProfilerLaunchArgs model)
    {
      // The wizard, model, catalog and settings are assigned before any panel is built, so they
      // are already set when each panel receives this controller.
      this.SetWizard(wizard);
      this.SetModel(model);
      this.SetTemplateCatalog(new NameFormatter());
      this.SetTraceSettings(new TraceViewModel(this));
      this.SetEventsPanel(new EventsPanel(this));
      this.SetActionsPanel(new ActionListController(this));
      this.SetFiltersPanel(new TraceFilterPresenter(this));
      this.SetOptionsPanel(new TraceColumnSelector(this));
    } // TraceWizardController

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsRunning()
    {
      // No poller means polling was never started, which counts as not running.
      if (this._traceControl == null)
        return false;
      return this._traceControl.IsRunning();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsConnectionBusy()
    {
      // A missing connection counts as not busy, so callers must check GetConnection separately,
      // as CanApplySettings does.
      if (this.GetConnection() == null)
        return false;
      return this.GetConnection().ConnectionSupport.IsBusy;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    internal bool IsPendingNavigation()
    {
      return this._pendingNavigation;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    internal void SetPendingNavigation(bool value)
    {
      this._pendingNavigation = value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public ProfilerWizard GetWizard()
    {
      return this._wizard;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    private void SetWizard(ProfilerWizard a)
    {
      this._wizard = a;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLoaded()
    {
      return this._isLoaded;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    private void SetLoaded(bool value)
    {
      this._isLoaded = value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public NameFormatter GetTemplateCatalog()
    {
      return this._templateCatalog;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    private void SetTemplateCatalog(NameFormatter a)
    {
      this._templateCatalog = a;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public Devart.SytaTor.IDataConnection GetConnection()
    {
      // Delegates to the settings, where LoadSession stores the connection it creates.
      return this.GetTraceSettings().GetConnection();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsTemplateActive()
    {
      // Both conditions are needed: UseTemplate on with no template selected gives false, and so
      // does a selected template while UseTemplate is off.
      return this.GetTraceSettings().UseTemplate
        && this.GetTraceSettings().GetSelectedTemplate() != null;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsTraceFileEnabled()
    {
      // Example: UseTraceFile true with TraceFileName "" or null gives false.
      return this.GetTraceSettings().UseTraceFile
        && !string.IsNullOrEmpty(this.GetTraceSettings().TraceFileName);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public ProfilerLaunchArgs GetModel()
    {
      return this._model;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    private void SetModel(ProfilerLaunchArgs a)
    {
      this._model = a;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public TraceViewModel GetTraceSettings()
    {
      return this._traceSettings;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    private void SetTraceSettings(TraceViewModel a)
    {
      this._traceSettings = a;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public EventsPanel GetEventsPanel()
    {
      return this._eventsPanel;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    private void SetEventsPanel(EventsPanel a)
    {
      this._eventsPanel = a;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public ActionListController GetActionsPanel()
    {
      return this._actionsPanel;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    private void SetActionsPanel(ActionListController a)
    {
      this._actionsPanel = a;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public TraceFilterPresenter GetFiltersPanel()
    {
      return this._filtersPanel;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    private void SetFiltersPanel(TraceFilterPresenter a)
    {
      this._filtersPanel = a;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    public TraceColumnSelector GetOptionsPanel()
    {
      return this._optionsPanel;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.Runtime.CompilerServices.SpecialName]
    private void SetOptionsPanel(TraceColumnSelector a)
    {
      this._optionsPanel = a;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public IWizardStep GetCurrentPageView()
    {
      // Treats the first child control of the current page as the step view; the result is null if
      // the page is not a WizardPage, has no controls, or its first control does not implement
      // IWizardStep.
      var page = ((Devart.Shell.Wizards.Wizard)GetWizard()).CurrentPage as WizardPage;
      if (page == null || page.Controls.Count == 0)
        return null;
      return page.Controls[0] as IWizardStep;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ClearPanels()
    {
      // Events and actions are unchecked, not removed, because the loaders below may match
      // template entries against existing items; filters and columns are emptied outright.
      GetEventsPanel().UncheckAll();
      GetActionsPanel().UncheckAll();
      GetFiltersPanel().GetFilters().Clear();
      GetOptionsPanel().ClearColumns();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void LoadFromTemplate(ProfilerTemplate template)
    {
      Guard.ArgumentNotNull(template, "tempalte");
      // Clearing first makes the template replace the current selection rather than merge with it.
      this.ClearPanels();

      IList<EventItem> events = GetEventsPanel().Events;

      // Two modes: if events are already loaded, each template event must match an existing item,
      // which is checked; if not, new checked items are built from the template's event keys and
      // appended.
      bool eventsLoaded = GetEventsPanel().AreEventsLoaded();

      EventItem eventItem;
      EventKey eventKey;
      foreach (XmlEvent xmlEvent in template.Session.Events)
      {
        eventItem = null;
        if (eventsLoaded)
        {
          eventItem = GetEventsPanel().FindEvent(xmlEvent);
          if (eventItem == null)
          {
            // A template with ServerVersion 1 tolerates events missing from the loaded list and
            // skips them; any other version fails on the first missing event.
            if (template.ServerVersion != 1)
              throw new InvalidOperationException(string.Format("The event [{0}].{1}.{2} not found."
                , xmlEvent.Package.ModuleId
                , xmlEvent.Package.Name
                , xmlEvent.Name));
          }
          else
            eventItem.Checked = true;
        }
        else
        {
          eventKey = new EventKey(xmlEvent);
          // Items built this way start checked, so the template's events are selected without a
          // server lookup.
          eventItem = new EventItem(eventKey, this.GetTemplateCatalog()) { Checked = true };
          events.Add(eventItem);
        }
        // Predicates attach to the resolved item; a ServerVersion 1 event that was not found is
        // null, and its predicates are skipped.
        if (eventItem != null && xmlEvent.Predicates != null && xmlEvent.Predicates.Count > 0)
          this.GetFiltersPanel().AddFiltersFromPredicates(xmlEvent.Predicates, eventItem);
      }

      // Every filter, including ones added before this call, is passed through the formatter; the
      // text and error out values are discarded here.
      string filterText; string filterError;
      foreach (Tracing.Filters.FilterPredicate filter in this.GetFiltersPanel().GetFilters())
        this.GetFiltersPanel().TryFormatFilter(filter, out filterText, out filterError);

      ActionMenuItem actionItem;
      IList<ActionMenuItem> actions = GetActionsPanel().Actions;

      // Actions use the same two modes as events, chosen by whether actions for the connection are
      // available.
      bool actionsLoaded = GetActionsPanel().HasActionsForConnection();

      foreach (XmlAction xmlAction in template.Session.Actions)
      {
        if (actionsLoaded)
        {
          actionItem = GetActionsPanel().FindActionItem(xmlAction);
          if (actionItem == null)
          {
            // Same rule as for events: only ServerVersion 1 lets a missing action pass silently.
            if (template.ServerVersion != 1)
              throw new InvalidOperationException(string.Format("The action [{0}].{1}.{2} not found."
                , xmlAction.ModuleId
                , xmlAction.PackageName
                , xmlAction.Name));
          }
          else
            actionItem.Checked = true;
        }
        else
          actions.Add(new ActionMenuItem(new ActionDefinition(xmlAction), this.GetTemplateCatalog()) { Checked = true });
      }
      // The template's column set is handed to the options panel after events and actions are in
      // place.
      GetOptionsPanel().SetTemplateColumns(template.Columns);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void LoadFromModel(ProfilerLaunchArgs model)
    {
      // Both the model and its session are required; LoadSession dereferences the session at once.
      Guard.ArgumentNotNull(model, "model");
      Guard.ArgumentNotNull(model.GetSession(), "model.Session");
      // LoadSession creates the connection and fills events, filters and actions, and it throws if
      // either panel already holds items, so this must run on fresh panels.
      this.LoadSession(model.GetSession());

      this.GetTraceSettings().UseTraceFile = model.IsTraceFileUsed();
      // An empty or null name leaves the current TraceFileName as it is instead of blanking it.
      if (!string.IsNullOrEmpty(model.GetTraceFileName()))
        this.GetTraceSettings().TraceFileName = model.GetTraceFileName();
      this.GetTraceSettings().StopTraceEnabled = model.StopTraceEnabled;
      // StopTraceAt is copied only when stopping is enabled, so a disabled stop keeps whatever
      // time the settings held.
      if (model.StopTraceEnabled)
        this.GetTraceSettings().StopTraceAt = model.StopTraceAt;
      // Without session settings, the size and rollover values in the trace settings stay
      // unchanged.
      if (model.SessionSettings != null)
      {
        this.GetTraceSettings().MaxFileSize = model.SessionSettings.MaxFileSize;
        this.GetTraceSettings().RolloverFileEnabled = model.SessionSettings.RolloverFileEnabled;
        this.GetTraceSettings().MaxRolloverFiles = model.SessionSettings.MaxRolloverFiles;
      }

      // The events panel is limited to checked events only when the session brought at least one
      // event.
      GetEventsPanel().ShowOnlyCheckedEvents = model.GetSession().Events.Count() > 0;

      // Each column name becomes a ColumnKey appended to TemplateColumns; the column types in the
      // dictionary are not used here.
      foreach (KeyValuePair<string, Type> column in model.GetColumns())
        GetOptionsPanel().TemplateColumns.Add(new ColumnKey(column.Key, this.GetTemplateCatalog()));
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public RollingFileOptions CreateRolloverSettings()
    {
      // Returns a new snapshot of the three rollover values; later edits to the settings do not
      // change it.
      return new RollingFileOptions()
      {
        MaxFileSize = this.GetTraceSettings().MaxFileSize,
        RolloverFileEnabled = this.GetTraceSettings().RolloverFileEnabled,
        MaxRolloverFiles = this.GetTraceSettings().MaxRolloverFiles
      };
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public TraceSession BuildSessionData()
    {
      IList<EventItem> events = GetEventsPanel().Events;

      // Materialized once so every step below works on the same set of checked events.
      EventItem[] checkedEvents = events.Where(item => item.Checked).ToArray();
      // Every checked event's filter is reset first, so an event with no filter group ends with no
      // filter and nothing from an earlier build survives.
      foreach (EventItem checkedItem in checkedEvents)
        ((EventKey)checkedItem).SetFilter(null);

      BindingList<Tracing.Filters.FilterPredicate> filters = this.GetFiltersPanel().GetFilters();

      // Filters are grouped by the event they belong to. The group keyed by EventItem.AllEvents
      // holds the filters that apply to all checked events.
      var groups = filters
          .GroupBy(filter => filter.Event)
          .ToArray();
      // Three cases. With no all-events group, each group gets its own filter. With only the
      // all-events group, each checked event gets its own copy of it. With both, the common
      // filters are merged into each event's group. Example: common A plus group B for event X
      // gives X a filter of A and B, while every other checked event gets A alone.
      if (groups.Length > 0)
      {
        var commonGroup = groups
          .FirstOrDefault(g => object.ReferenceEquals(EventItem.AllEvents, g.Key));
        // No shared group: each group's filters go only to the event that is its key.
        if (commonGroup == null)
        {
          foreach (var group in groups)
          {
            var eventFilter = new DefaultEventFilter();
            AddFilters(eventFilter, group);
            ((EventKey)group.Key).SetFilter(eventFilter);
          }
        }
        else if (groups.Length == 1)
        {
          // Only shared filters exist: each checked event gets a separate filter object built from
          // the same group.
          foreach (EventKey eventKey in checkedEvents.Select(item => (EventKey)item))
          {
            var eventFilter = new DefaultEventFilter();
            AddFilters(eventFilter, commonGroup);
            eventKey.SetFilter(eventFilter);
          }
        }
        else
        {
          // If the first common filter carries an operator, the event's own filters are written
          // first and that operator then joins the common ones to them; otherwise the common
          // filters lead and the event's group follows.
          var commonOperatorFirst = commonGroup != null
                            && commonGroup.Count() > 0
                            && commonGroup.First().Operator != null;

          foreach (var group in groups)
          {
            // The all-events group is not given a filter of its own; it only feeds into the other
            // groups.
            if (!object.ReferenceEquals(EventItem.AllEvents, group.Key))
            {
              var eventFilter = new DefaultEventFilter();
              if (commonOperatorFirst)
              {
                AddFilters(eventFilter, group);
                AddFilters(eventFilter, commonGroup);
              }
              else
              {
                AddFilters(eventFilter, commonGroup);
                AddFilters(eventFilter, group);
              }
              ((EventKey)group.Key).SetFilter(eventFilter);
            }
          }
          // Clearing the operator changes the shared filter object itself, so the loop below adds
          // the common group with no leading operator. That loop covers checked events with no
          // group of their own, which get the common filters only. The operator is put back after
          // the loop, so the filter list keeps it for the next build.
          var savedOperator = commonGroup.First().Operator;
          if (commonOperatorFirst)
            commonGroup.First().Operator = null;

          foreach (EventItem checkedItem in checkedEvents)
          {
            // Reference comparison finds whether this checked event already got a merged filter
            // from its own group above; only events without one receive the common filters here.
            if (groups.FirstOrDefault(g => object.ReferenceEquals(g.Key, checkedItem)) == null)
            {
              var eventFilter = new DefaultEventFilter();
              AddFilters(eventFilter, commonGroup);
              ((EventKey)checkedItem).SetFilter(eventFilter);
            }
          }
          commonGroup.First().Operator = savedOperator;
        }
      }

      // The checked events now carry the filters set above and become the session's event keys.
      EventKey[] eventKeys = checkedEvents.Select(item => (EventKey)item).ToArray();
      IList<ActionMenuItem> actions = GetActionsPanel().Actions;

      // The query is not materialized here; it is evaluated when TraceSession enumerates it.
      var checkedActions = actions.Where(action => action.Checked).Select(action => (ActionDefinition)action);
      return new TraceSession(eventKeys, checkedActions);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void AddFilters(DefaultEventFilter and, IGrouping<EventItem, Tracing.Filters.FilterPredicate> filters)
    {
      SourcePredicate predicateSource;
      ColumnDefinition columnSource;
      foreach (var criteria in filters)
      {
        // The operator is added before its predicate so it joins that predicate to the one added
        // before it.
        if (PredicateOperator.IsOperatorSet(criteria.Operator))
          and.AddOperator((PredicateOperatorName)criteria.Operator);
        // A filter without a comparator stops the whole build with an exception.
        if (criteria.Comparator == null)
          throw new InvalidOperationException("The filter must have a comparator.");

        // The source is tried as a SourcePredicate first; a null result moves on to
        // ColumnDefinition, and a source that is neither throws.
        predicateSource = (SourcePredicate)criteria.Source;
        if (predicateSource == null)
        {
          columnSource = (ColumnDefinition)criteria.Source;
          if (columnSource == null)
            throw new InvalidCastException("The source of filter can only be XPredicateSource or XEventColumn.");
          and.AddColumnPredicate(columnSource, (ComparisonPredicate)criteria.Comparator, criteria.Pattern);
        }
        else
          and.AddSourcePredicate(predicateSource, (ComparisonPredicate)criteria.Comparator, criteria.Pattern);
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void LoadSession(TraceSession a)
    {
      // A separate connection is created from the wizard's provider with the session's connection
      // string and the ForceIsolate option, then stored in the settings for GetConnection.
      this.GetTraceSettings().SetConnection(Devart.SytaTor.SytaTorUtils.CreateConnection(
        GetWizard().Provider
        , Guid.Empty
        , "ServerTraceWizard"
        , null
        , a.GetConnection().ConnectionString
        , null
        , Devart.SytaTor.ConnectionCreationOptions.ForceIsolate
        , false
      ));

      IList<EventItem> events = GetEventsPanel().Events;
      // LoadSession only appends, so it requires an empty events list and throws otherwise.
      if (events.Count != 0)
        throw new InvalidOperationException();

      EventItem node; Tracing.Filters.FilterPredicate criteria;
      LogicalOperator operatorDeclaration;
      Devart.SytaTor.SqlServer.Trace.FilterPredicate predicateDeclaration;
      ColumnDefinition columnSource;
      SourcePredicate predicateSource;
      foreach (EventKey evt in a.Events)
      {
        // Every session event becomes a checked item in the events panel.
        node = new EventItem(evt, this.GetTemplateCatalog()) { Checked = true };
        events.Add(node);
        // Declarations mix predicates and logical operators. An operator is stored on the pending
        // criteria and travels with the next predicate. Example: [P1, AND, P2] yields one filter
        // holding P1 and one holding AND with P2.
        if (evt.GetPredicates() != null)
        {
          criteria = new Tracing.Filters.FilterPredicate();
          criteria.Event = node;
          foreach (IPredicateDeclaration declaration in evt.GetPredicates())
          {
            operatorDeclaration = declaration as LogicalOperator;
            if (operatorDeclaration == null)
            {
              // Any declaration that is not a logical operator is read as a FilterPredicate.
              predicateDeclaration = declaration as Devart.SytaTor.SqlServer.Trace.FilterPredicate;
              // The predicate's source is wrapped as a column source when it is a ColumnDefinition
              // and as a predicate source otherwise.
              columnSource = predicateDeclaration.Source as ColumnDefinition;
              if (columnSource == null)
              {
                predicateSource = predicateDeclaration.Source as SourcePredicate;
                criteria.Source = new FilterColumn(predicateSource, this.GetTemplateCatalog());
              }
              else
                criteria.Source = new FilterColumn(columnSource, this.GetTemplateCatalog());

              criteria.Comparator = new FilterComparator(predicateDeclaration.Comparator, this.GetTemplateCatalog());
              criteria.Pattern = predicateDeclaration.Value.Value;
              // The finished criteria is added to the panel's shared filter list, which
              // BuildSessionData later groups by Event.
              this.GetFiltersPanel().GetFilters().Add(criteria);
              // A fresh criteria tied to the same event is started, so an operator that follows is
              // attached to the next predicate.
              criteria = new Tracing.Filters.FilterPredicate();
              criteria.Event = node;
            }
            else
              criteria.Operator = new PredicateOperator((PredicateOperatorName)operatorDeclaration);
          }
        }
      }

      // The same formatting pass as in LoadFromTemplate runs over all loaded filters, with its out
      // values discarded.
      string filterText; string filterError;
      foreach (Tracing.Filters.FilterPredicate filter in this.GetFiltersPanel().GetFilters())
        this.GetFiltersPanel().TryFormatFilter(filter, out filterText, out filterError);

      {
        IList<ActionMenuItem> actions = GetActionsPanel().Actions;

        // Actions, like events, must be empty before loading; existing items cause an exception.
        if (actions.Count != 0)
          throw new InvalidOperationException();

        foreach (ActionDefinition action in a.Actions)
          actions.Add(new ActionMenuItem(action, this.GetTemplateCatalog()) { Checked = true });
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void ShowErrorDialog(IWizardStep page, Exception exception)
    {
      // If the page is not a ContainerControl, no parent form is passed to the error dialog.
      var container = page as ContainerControl;
      Messages.ShowError(container == null ? null : container.ParentForm, exception);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void ShowErrorMessage(IWizardStep page, string message)
    {
      var container = page as ContainerControl;
      Messages.ShowError(container == null ? null : container.ParentForm, message);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void SetPreviousButtonEnabled(bool enabled)
    {
      // While the trace poller runs, requests to change the Previous button are ignored.
      if (!this.IsRunning())
        ((Devart.Shell.Wizards.Wizard)this.GetWizard()).SetButtonsState(WizardButtons.Previous, enabled);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void SetNextButtonEnabled(bool enabled)
    {
      // Enabling or disabling Next also refreshes the wizard pages; both steps are skipped while
      // running.
      if (!this.IsRunning())
      {
        ((Devart.Shell.Wizards.Wizard)this.GetWizard()).SetButtonsState(WizardButtons.Next, enabled);
        ((Devart.Shell.Wizards.Wizard)this.GetWizard()).UpdatePages();
      }
    }

    /// <summary>
    /// The wizard's action button, which starts the trace; ignored while polling, as the other
    /// buttons are.
    /// </summary>
    internal void SetStartTraceEnabled(bool enabled)
    {
      if (!this.IsRunning())
        ((Devart.Shell.Wizards.Wizard)this.GetWizard()).SetButtonsState(WizardButtons.Finish, enabled);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void SetNavigationEnabled(bool enabled)
    {
      // The navigation panel and the Cancel button are enabled or disabled together.
      if (!this.IsRunning())
      {
        ((Devart.Shell.Wizards.Wizard)this.GetWizard()).NavigationPanelEnabled = enabled;
        ((Devart.Shell.Wizards.Wizard)this.GetWizard()).SetButtonsState(WizardButtons.Cancel, enabled);
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal bool CanApplySettings()
    {
      // No connection, a busy connection or a running trace always blocks applying settings.
      if (this.GetConnection() == null || this.IsConnectionBusy() || this.IsRunning())
        return false;
      // Otherwise there must be events to trace, either template mode with events not yet loaded
      // or at least one checked event, and every filter must be valid. Example: template mode with
      // events loaded but none checked gives false.
      return (this.GetTraceSettings().UseTemplate && !this.GetEventsPanel().AreEventsLoaded()
        || this.GetEventsPanel().HasCheckedEvents())
      && this.GetFiltersPanel().AreAllFiltersValid();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void StartStatusPolling()
    {
      // The poller is built once from the settings' view and restarted on later calls.
      if (this._traceControl == null)
        this._traceControl = new StatusPoller(this.GetTraceSettings().GetView(), this);

      this._traceControl.Start();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void ApplyPendingChanges()
    {
      // The connection is opened here only in template mode with a template selected.
      if (this.IsTemplateActive())
        this.GetTraceSettings().OpenConnection();

      // Navigation resumes only if it is pending and the connection is idle; otherwise the flag
      // stays set for a later call.
      if (!this.IsConnectionBusy()
        && this.IsPendingNavigation())
        this.ResumePendingNavigation();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void ResumePendingNavigation()
    {
      // The flag is cleared before the check, so when settings cannot be applied the pending
      // navigation is dropped, not retried.
      this.SetPendingNavigation(false);
      if (this.CanApplySettings())
        this.GetWizard().StartWork();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void MarkLoadedAndReset()
    {
      // The controller is marked loaded first; then ongoing work is cancelled in the settings and
      // in each of the four panels.
      this.SetLoaded(true);

      this.GetTraceSettings().CancelOperations();
      this.GetEventsPanel().CancelLoading();
      this.GetActionsPanel().CancelLoading();
      this.GetFiltersPanel().CancelWork();
      this.GetOptionsPanel().CancelLoad();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal bool HasAnyChanges()
    {
      // Reports background activity rather than edits: true when the settings are busy, the
      // events, actions or options panel is loading, or the filter worker is busy.
      return this.GetTraceSettings().IsBusy() || this.GetEventsPanel().IsLoading()
             || this.GetActionsPanel().IsLoading() || this.GetFiltersPanel().IsWorkerBusy()
             || this.GetOptionsPanel().IsLoading;
    }
  }
}
