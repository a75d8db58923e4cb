/*
 * Coordinates a server trace wizard: it owns the settings object and the four pages (events,
 * actions, filters, columns), and moves a trace definition between them and the wizard host. A
 * saved TraceModel or a ProfilerTemplate is unpacked into page items through ApplyModel or
 * LoadTemplate. BuildSession turns the checked page items back into a TraceSession, attaching
 * per-event filter groups. Start requests go through a pending flag, a readiness check
 * (CanStartTrace) and the host, and a TraceSessionRunner is created on first start. Navigation
 * buttons are left alone while that runner reports an active trace.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Data.SqlServer;
using Devart.SytaTor.SqlServer.Trace;
using Devart.SytaTor.SqlServer.Trace.Filter;
using Devart.SytaTor.SqlServer.Trace.Template;
using Devart.Shell;
using Devart.Shell.Wizards;

namespace ServerTraceWizard
{
    internal class TraceWizardController
    {
        /// <summary>
        /// Created on the first StartTrace call and reused afterwards; null means no trace has been
        /// started, so IsTraceActive reports false.
        /// </summary>
        private TraceSessionRunner traceRunner;
        /// <summary>
        /// Records a requested start that waits until the server is no longer busy; consumed by
        /// ApplyPendingStart and cleared by StartTraceNow.
        /// </summary>
        private bool startPending;
        private WizardHost wizardHost;
        /// <summary>
        /// Set to true by CommitPages and exposed through IsCommitting.
        /// </summary>
        private bool committing;
        private TraceImageProvider imageProvider;
        private TraceModel model;
        private ServerTraceSettings settings;
        private EventSelectionPage eventsPage;
        private ActionSelectionPage actionsPage;
        private FilterPage filtersPage;
        private ColumnPage columnsPage;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TraceWizardController(WizardHost a, TraceModel c)
        {
            // Host and model are stored first; the image provider and settings are built before
            // the pages, and each page gets this controller as its owner.
            this.SetWizardHost(a);
            this.SetModel(c);
            this.SetImageProvider(new TraceImageProvider());
            this.SetSettings(new ServerTraceSettings(this));
            this.SetEventsPage(new EventSelectionPage(this));
            this.SetActionsPage(new ActionSelectionPage(this));
            this.SetFiltersPage(new FilterPage(this));
            this.SetColumnsPage(new ColumnPage(this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsTraceActive()
        {
            // A trace that was never started counts as inactive.
            if (traceRunner == null)
            {
                return false;
            }

            return traceRunner.IsActive();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsServerBusy()
        {
            // With no connection the server is treated as idle rather than busy.
            if (Connection() == null)
            {
                return false;
            }

            return Connection().ConnectionSupport.IsBusy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsStartPending()
        {
            return this.startPending;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetStartPending(bool a)
        {
            this.startPending = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WizardHost WizardHost()
        {
            return wizardHost;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetWizardHost(WizardHost a)
        {
            this.wizardHost = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsCommitting()
        {
            return committing;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCommitting(bool a)
        {
            this.committing = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TraceImageProvider ImageProvider()
        {
            return imageProvider;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetImageProvider(TraceImageProvider a)
        {
            this.imageProvider = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDataConnection Connection()
        {
            // The connection lives in the settings, so it changes whenever the settings get a new
            // connection, e.g. in SetTraceDefinition.
            return this.Settings().Connection();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasTemplate()
        {
            // Both the flag and an actual template are required; a checked option with no template
            // selected reports false.
            return this.Settings().UseTemplate && this.Settings().Template() != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasTraceFile()
        {
            // True only when the option is on and a non-empty file name is set.
            return this.Settings().UseTraceFile && !String.IsNullOrEmpty(this.Settings().TraceFileName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TraceModel Model()
        {
            return this.model;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetModel(TraceModel a)
        {
            this.model = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ServerTraceSettings Settings()
        {
            return settings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSettings(ServerTraceSettings a)
        {
            this.settings = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EventSelectionPage EventsPage()
        {
            return eventsPage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetEventsPage(EventSelectionPage a)
        {
            this.eventsPage = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionSelectionPage ActionsPage()
        {
            return actionsPage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetActionsPage(ActionSelectionPage a)
        {
            this.actionsPage = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilterPage FiltersPage()
        {
            return filtersPage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFiltersPage(FilterPage a)
        {
            this.filtersPage = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ColumnPage ColumnsPage()
        {
            return columnsPage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetColumnsPage(ColumnPage a)
        {
            this.columnsPage = a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TracePage CurrentTracePage()
        {
            // The TracePage is expected to be the first child control of the current wizard page;
            // other hosted pages, or an empty page, yield null.
            WizardPage currentWizardPage = this.WizardHost().CurrentPage as WizardPage;
            if (currentWizardPage == null || currentWizardPage.Controls.Count == 0)
            {
                return null;
            }

            return currentWizardPage.Controls[0] as TracePage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetPages()
        {
            // Unchecks or empties the model of every page so a template or model can be loaded
            // from a clean state.
            this.EventsPage().ResetModel();
            this.ActionsPage().ResetModel();
            this.FiltersPage().Filters().Clear();
            this.ColumnsPage().ResetModel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadTemplate(ProfilerTemplate a)
        {
            Guard.ArgumentNotNull(a, "tempalte");

            // Starts from cleared pages, so template items replace any earlier selection instead
            // of merging with it.
            ResetPages();
            IList<EventItem> xevents = this.EventsPage().Events;
            // Two modes: when the server's package events are already listed, template events are
            // matched against them and checked; otherwise items are created straight from the
            // template.
            bool packageEventsLoaded = this.EventsPage().ArePackageEventsLoaded();
            foreach (XmlEvent xevent in a.Session.Events)
            {
                EventItem modelElement = null;
                if (packageEventsLoaded)
                {
                    modelElement = this.EventsPage().FindEvent(xevent);
                    if (modelElement == null)
                    {
                        // A missing event is fatal except for Sql80 templates, where it is skipped
                        // and modelElement stays null.
                        if (a.ServerVersion != ServerVersionEnum.Sql80)
                        {
                            throw new InvalidOperationException(
                                string.Format("The event [{0}].{1}.{2} not found.",
                                xevent.Package.ModuleId, xevent.Package.Name, xevent.Name));
                        }
                    }
                    else
                    {
                        modelElement.Checked = true;
                    }
                }
                else
                {
                    // Without a loaded event list the template's own event definition becomes the
                    // item, already checked.
                    EventDescriptor eventData = new EventDescriptor(xevent);
                    modelElement = new EventItem(eventData, this.ImageProvider()){Checked = true};
                    xevents.Add(modelElement);
                }

                // Each event's predicates are turned into filter rows bound to that event item.
                if (xevent.Predicates != null && xevent.Predicates.Count > 0)
                {
                    this.FiltersPage().AddPredicates(xevent.Predicates, modelElement);
                }
            }

            foreach (FilterItem creator in this.FiltersPage().Filters())
            {
                string sourceSys, name;
                this.FiltersPage().GetSourceNames(creator, out sourceSys, out name);
            }

            IList<ActionItem> xactions = this.ActionsPage().Actions;
            {
                // Actions follow the same two modes as events: match and check when the package
                // actions are loaded, otherwise add new checked items.
                bool packageActionLoaded = this.ActionsPage().ArePackageActionsLoaded();
                foreach (XmlAction xaction in a.Session.Actions)
                {
                    if (packageActionLoaded)
                    {
                        ActionItem action = this.ActionsPage().FindAction(xaction);
                        if (action == null)
                        {
                            // As with events, an unknown action is an error except for Sql80
                            // templates, where it is ignored.
                            if (a.ServerVersion != ServerVersionEnum.Sql80)
                            {
                                throw new InvalidOperationException(
                                    string.Format("The action [{0}].{1}.{2} not found.",
                                    xaction.ModuleId, xaction.PackageName, xaction.Name));
                            }
                        }
                        else
                        {
                            action.Checked = true;
                        }
                    }
                    else
                    {
                        xactions.Add(new ActionItem(new ActionDescriptor(xaction), this.ImageProvider()){Checked = true});
                    }
                }

                // Columns are loaded last, after events and actions are in place.
                this.ColumnsPage().LoadColumns(a.Columns);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyModel(TraceModel a)
        {
            Guard.ArgumentNotNull(a, "model");
            // Both the model and its session are required; the guards throw before any page is
            // touched.
            Guard.ArgumentNotNull(a.Session(), "model.Session");

            // Fills connection, events, filters and actions from the session; this throws if the
            // events or actions pages already hold items.
            SetTraceDefinition(a.Session());
            this.Settings().UseTraceFile = a.UseTraceFile();
            // An empty file name in the model keeps the file name already in the settings.
            if (string.IsNullOrEmpty(a.TraceFileName()) == false)
            {
                this.Settings().TraceFileName = a.TraceFileName();
            }
            this.Settings().StopTraceEnabled = a.StopTraceEnabled;
            // The stop time is copied only when stopping is enabled, otherwise the previous value
            // stays.
            if (a.StopTraceEnabled)
            {
                this.Settings().StopTraceAt = a.StopTraceAt;
            }
            // Rollover values are copied only when the model carries session settings.
            if (a.SessionSettings != null)
            {
                this.Settings().MaxFileSize = a.SessionSettings.MaxFileSize;
                this.Settings().RolloverFileEnabled = a.SessionSettings.RolloverFileEnabled;
                this.Settings().MaxRolloverFiles = a.SessionSettings.MaxRolloverFiles;
            }
            // A session with at least one event switches the events page to show only checked
            // events.
            this.EventsPage().ShowOnlyCheckedEvents = a.Session().Events.Count() > 0;
            // Only the column names are used; the Type of each pair is not passed to the field
            // item.
            foreach (KeyValuePair<string, Type> pair in a.Columns())
            {
                this.ColumnsPage().Fields().Add(
                    new FieldItem(pair.Key, ImageProvider())
                );
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RolloverSettings CreateRolloverSettings()
        {
            // Copies the three current rollover values into a new object; later settings changes
            // do not affect it.
            return new RolloverSettings()
            {
                MaxFileSize = Settings().MaxFileSize,
                RolloverFileEnabled = Settings().RolloverFileEnabled,
                MaxRolloverFiles = Settings().MaxRolloverFiles
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TraceSession BuildSession()
        {
            // Builds the session from checked events and actions, first rebuilding each checked
            // event's filter from the filter rows.
            IList<EventItem> modelElements = this.EventsPage().Events;
            EventItem[] checkedEvents = modelElements.Where(a => a.Checked).ToArray();
            // Clears old filters so an event with no filter rows ends up unfiltered instead of
            // keeping a previous build's filter.
            foreach (EventItem modelElement in checkedEvents)
            {
                ((EventDescriptor)modelElement).SetFilter(null);
            }
            BindingList<FilterItem> filters = this.FiltersPage().Filters();
            // Rows are grouped by their event item; rows bound to EventItem.AllEvents form the
            // common group that applies to every event.
            IGrouping<EventItem, FilterItem>[] groupsByEvent = filters.GroupBy(c => c.Event).ToArray();
            if (groupsByEvent.Length > 0)
            {
                IGrouping<EventItem, FilterItem> commonGroup =
                    groupsByEvent.FirstOrDefault(g => object.ReferenceEquals(EventItem.AllEvents, g.Key));
                // No common group: each event's rows become that event's own filter.
                if (commonGroup == null)
                {
                    foreach (IGrouping<EventItem, FilterItem> groupByEvent in groupsByEvent)
                    {
                        FilterGroup predicateBuilder = new FilterGroup();
                        AddFilters(predicateBuilder, groupByEvent);
                        ((EventDescriptor)groupByEvent.Key).SetFilter(predicateBuilder);
                    }
                }
                else if (groupsByEvent.Length == 1)
                {
                    foreach (EventDescriptor descriptor in checkedEvents.Select(a => (EventDescriptor)a))
                    {
                        FilterGroup predicateBuilder = new FilterGroup();
                        AddFilters(predicateBuilder, commonGroup);
                        descriptor.SetFilter(predicateBuilder);
                    }
                }
                else
                {
                    // When the first common row has an operator, event rows go first and that
                    // operator joins the common rows after them; otherwise common rows lead.
                    // Example: common [AND x=1], E1 [y=2] gives E1 the filter y=2 AND x=1.
                    bool eventMatch = commonGroup != null && commonGroup.Count() > 0
                        && commonGroup.First().Operator != null;
                    foreach (IGrouping<EventItem, FilterItem> groupByEvent in groupsByEvent)
                    {
                        // The common group itself is skipped here; it is applied to the remaining
                        // events below.
                        if (!object.ReferenceEquals(EventItem.AllEvents, groupByEvent.Key))
                        {
                            FilterGroup predicateBuilder = new FilterGroup();
                            if (eventMatch)
                            {
                                AddFilters(predicateBuilder, groupByEvent);
                                AddFilters(predicateBuilder, commonGroup);
                            }
                            else
                            {
                                AddFilters(predicateBuilder, commonGroup);
                                AddFilters(predicateBuilder, groupByEvent);
                            }
                            ((EventDescriptor)groupByEvent.Key).SetFilter(predicateBuilder);
                        }
                    }
                    // The first common operator is saved so it can be removed for events that have
                    // only common rows and restored afterwards.
                    var savedOperator = commonGroup.First().Operator;
                    if (eventMatch)
                    {
                        // For an event with only common rows, a leading operator would have
                        // nothing before it, so it is dropped while those filters are built; in
                        // the example, E2 gets just x=1.
                        commonGroup.First().Operator = null;
                    }
                    foreach (EventItem modelElement in checkedEvents)
                    {
                        // Only checked events that have no group of their own get the common-only
                        // filter.
                        if (groupsByEvent.FirstOrDefault(g => object.ReferenceEquals(g.Key, modelElement)) == null)
                        {
                            FilterGroup predicateBuilder = new FilterGroup();
                            AddFilters(predicateBuilder, commonGroup);
                            ((EventDescriptor)modelElement).SetFilter(predicateBuilder);
                        }
                    }
                    // Restores the operator so the filter rows shown on the page are left as they
                    // were.
                    commonGroup.First().Operator = savedOperator;
                }
            }
            // Only checked events and checked actions go into the session; unchecked items are
            // left out.
            EventDescriptor[] events = checkedEvents.Select(a => (EventDescriptor)a).ToArray();
            IList<ActionItem> xactions = this.ActionsPage().Actions;
            IEnumerable<ActionDescriptor> actions = xactions.Where(a => a.Checked)
                .Select(a => (ActionDescriptor)a);
            return new TraceSession(events, actions);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddFilters(FilterGroup a, IGrouping<EventItem, FilterItem> filters)
        {
            // Rows are appended in order; a row's operator is written before its comparison, so it
            // joins that comparison to the preceding one.
            foreach (FilterItem filter in filters)
            {
                if (PredicateOperator.IsSet(filter.Operator))
                {
                    a.AddOperator((PredicateOperatorName)filter.Operator);
                }
                // Every row must have a comparator; a missing one stops the whole build with an
                // exception.
                if (filter.Comparator == null)
                {
                    throw new InvalidOperationException("The filter must have a comparator.");
                }
                // A row's source is either an event column or a predicate source, and each kind
                // goes to its own AddPredicate overload.
                EventColumnSource columnSource = (EventColumnSource)filter.Source;
                if (columnSource == null)
                {
                    PredicateSource sendSource = (PredicateSource)filter.Source;
                    if (sendSource == null)
                    {
                        throw new InvalidCastException("The source of filter can only be XPredicateSource or XEventColumn.");
                    }
                    a.AddPredicate(sendSource, (ComparatorType)filter.Comparator, filter.Pattern);
                }
                else
                {
                    a.AddPredicate(columnSource, (ComparatorType)filter.Comparator, filter.Pattern);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetTraceDefinition(TraceSession traceDefinition)
        {
            ServerTraceSettings opts = this.Settings();
            // Opens a new connection from the session's connection string; it is created with
            // NoFavorite and then stored in the settings.
            opts.SetConnection(SytaTorUtils.CreateConnection(
                this.WizardHost().Provider,
                Guid.Empty,
                "ServerTraceWizard",
                null,
                traceDefinition.Connection().ConnectionString,
                null,
                ConnectionCreationOptions.NoFavorite,
                false));

            IList<EventItem> xevents = this.EventsPage().Events;
            // The events page must be empty; filling one already in use throws instead of merging.
            if (xevents.Count != 0)
            {
                throw new InvalidOperationException();
            }

            foreach (EventDescriptor modelElement in traceDefinition.Events)
            {
                // Every event in the definition becomes a checked item.
                EventItem eModelElement = new EventItem(modelElement, ImageProvider()){Checked = true};
                xevents.Add(eModelElement);

                if (modelElement.Predicates() != null)
                {
                    // Predicates come as a flat sequence of operators and comparisons, so one
                    // FilterItem is filled until a comparison completes it.
                    FilterItem fCreator = new FilterItem();
                    fCreator.Event = eModelElement;
                    foreach (IPredicateDeclaration declaration in modelElement.Predicates())
                    {
                        OperatorPredicate op = declaration as OperatorPredicate;
                        if (op == null)
                        {
                            ComparePredicate compare = declaration as ComparePredicate;
                            PredicateSource predicateSource = compare.Source as PredicateSource;
                            if (predicateSource == null)
                            {
                                // A comparison whose source is not a predicate source is shown as
                                // an event column source.
                                fCreator.Source = new FilterSourceItem(compare.Source as EventColumnSource, ImageProvider());
                            }
                            else
                            {
                                fCreator.Source = new FilterSourceItem(predicateSource, ImageProvider());
                            }
                            fCreator.Comparator = new ComparatorItem(compare.Comparator, ImageProvider());
                            fCreator.Pattern = compare.Value.Value;
                            // The completed row is added and a fresh row for the same event is
                            // started, so an operator always ends up on the row of the next
                            // comparison.
                            this.FiltersPage().Filters().Add(fCreator);

                            fCreator = new FilterItem();
                            fCreator.Event = eModelElement;
                        }
                        else
                        {
                            // The operator waits on the pending row; an operator with no
                            // comparison after it is never added.
                            fCreator.Operator = new PredicateOperator((PredicateOperatorName)op);
                        }
                    }

                }
            }

            foreach (FilterItem creator in this.FiltersPage().Filters())
            {
                string sourceSys, name;
                this.FiltersPage().GetSourceNames(creator, out sourceSys, out name);
            }
            {
                IList<ActionItem> actionEvents = this.ActionsPage().Actions;
                // Actions have the same rule as events: the page must start empty.
                if (actionEvents.Count != 0)
                {
                    throw new InvalidOperationException();
                }
                foreach (ActionDescriptor xaction in traceDefinition.Actions)
                {
                    actionEvents.Add(new ActionItem(xaction, ImageProvider()){Checked = true});
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ShowPageError(TracePage a, Exception c)
        {
            // Pages that are container controls use their parent form as the owner of the error
            // dialog; other pages get no owner.
            ContainerControl container = a as ContainerControl;
            ServiceManager.Messages.ShowError(container == null ? null : container.ParentForm, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ShowPageMessage(TracePage a, string c)
        {
            ContainerControl container = a as ContainerControl;
            ServiceManager.Messages.ShowError(container == null ? null : container.ParentForm, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetNextButtonEnabled(bool a)
        {
            // While a trace is active the host's buttons are not changed, whatever the caller
            // asks.
            if (!IsTraceActive()) WizardHost().SetButtonsState(WizardButtons.Next, a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetPreviousButtonEnabled(bool a)
        {
            if (!IsTraceActive()) WizardHost().SetButtonsState(WizardButtons.Back, a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetNavigationEnabled(bool a)
        {
            // Enabling or disabling navigation also switches the Cancel button, again only when no
            // trace is running.
            if (!IsTraceActive())
            {
                WizardHost().NavigationPanelEnabled = a;
                WizardHost().SetButtonsState(WizardButtons.Cancel, a);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CanStartTrace()
        {
            // No start without a connection, while the server is busy, or when a trace is already
            // running.
            if (Connection() == null || IsServerBusy() || IsTraceActive())
            {
                return false;
            }
            // With a template in use before package events are loaded, checked events cannot be
            // counted yet, so that case passes; otherwise at least one event must be checked, and
            // filters must be valid in both cases.
            return (this.Settings().UseTemplate && !this.EventsPage().ArePackageEventsLoaded()
                || this.EventsPage().HasCheckedEvents()) && this.FiltersPage().IsValid();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void StartTrace()
        {
            // The runner gets the trace connection current at its creation; later starts reuse it
            // without reading the settings again.
            if (this.traceRunner == null)
            {
                this.traceRunner = new TraceSessionRunner(this.Settings().TraceConnection(), this);
            }
            this.traceRunner.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ApplyPendingStart()
        {
            // The template is applied before the start check, so a pending start uses the
            // template's events.
            if (HasTemplate())
            {
                this.Settings().ApplyTemplate();
            }

            // A pending start runs only once the server is idle; if it is still busy the request
            // stays pending for a later call.
            if (!IsServerBusy() && IsStartPending())
            {
                StartTraceNow();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void StartTraceNow()
        {
            // The pending flag is cleared before checking, so a start that fails the check is
            // dropped rather than retried.
            SetStartPending(false);
            if (CanStartTrace())
            {
                // The host is asked to start the trace instead of calling StartTrace directly.
                this.WizardHost().StartTrace();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CommitPages()
        {
            // The flag is raised before any commit so code reached during the commits can see it
            // through IsCommitting.
            SetCommitting(true);
            // Settings commit first, then the pages in a fixed order: events, actions, filters,
            // columns.
            this.Settings().Commit();

            this.EventsPage().Commit();
            this.ActionsPage().Commit();
            this.FiltersPage().Commit();
            this.ColumnsPage().Commit();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HasPageChanges()
        {
            // Short-circuits at the first modified part; settings are checked first, then the
            // pages in commit order.
            return this.Settings().IsModified() || this.EventsPage().IsModified()
                || this.ActionsPage().IsModified() || this.FiltersPage().IsModified()
                || this.ColumnsPage().IsModified();
        }
    }
}
