/*
 * Manages the filter page of a trace wizard. It holds a bindable list of filter predicates, each
 * tied to a checked event or to the EventItem.AllEvents entry, and the sources, comparators and
 * per-event columns those predicates choose from. Metadata loads on background workers: Refresh
 * starts metadataWorker for a new connection or empty lists, or columnsWorker when some checked
 * events lack cached columns. The completion handlers end the wait state, rebind filters if needed
 * and set the Next button. Template predicates become filters through ResetToDefaultSettings and
 * AddFiltersFromPredicates. The view set through SetView must implement IWaitContainer, since
 * Refresh and the handlers cast it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Devart.SytaTor;
using Devart.SytaTor.SqlServer.Trace.Filter;
using Devart.SytaTor.SqlServer.Trace.Template;
using Devart.Shell.Controls;
using Enums;
using EventColumns;
using ExtendedEventsCatalog;
using Presentation;
using TraceFilterModels;
using TraceFilterSources;
using Tracing.Columns;
using Tracing.Comparators;
using Tracing.Filters;
using Tracing.Operators;

namespace Presenters
{
	internal class TraceFilterPresenter
	{
		private TraceWizardController controller;

		/// <summary>
		/// The connection whose metadata was last loaded. NeedsReload compares it by reference, so
		/// a different connection object for the same server still forces a reload.
		/// </summary>
		private IDataConnection loadedConnection;

		/// <summary>
		/// Fills sources, comparators and event columns. It runs OnMetadataWorkerDoWork and then
		/// OnMetadataWorkerCompleted, which also rebinds existing filters.
		/// </summary>
		private BackgroundWorker metadataWorker;

		/// <summary>
		/// Adds only the columns of newly checked events; sources and comparators stay as they are.
		/// </summary>
		private BackgroundWorker columnsWorker;

		private IWizardStep view;

		private IEnumerable<EventItem> events;

		/// <summary>
		/// Predicate sources that are not event columns, sorted by name. LoadMetadata refills this
		/// same list in place.
		/// </summary>
		private IList<FilterColumn> sources;

		/// <summary>
		/// Column cache keyed by event. This class only ever adds entries, so an event that is
		/// unchecked later keeps its columns.
		/// </summary>
		private IDictionary<EventKey, IEnumerable<FilterColumn>> sourcesByEvent;

		private IList<FilterComparator> comparators;

		/// <summary>
		/// Bound to the editing grid; its order matters to ValidateFilter.
		/// </summary>
		private BindingList<FilterPredicate> filters;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TraceFilterPresenter(TraceWizardController controller)
		{
			Devart.Guard.ArgumentNotNull(controller, "presenter");
			this.controller = controller;
			// Events is taken once here; each query below reads the Checked flags again, so later
			// ticks are seen.
			Events = this.controller.GetEventsPanel().Events;
			SetSources(new List<FilterColumn>());
			SetSourcesByEvent(new Dictionary<EventKey, IEnumerable<FilterColumn>>());
			SetComparators(new List<FilterComparator>());
			SetFilters(new BindingList<FilterPredicate>());
			GetFilters().AllowNew = true;
			GetFilters().AllowRemove = true;
			GetFilters().AllowEdit = true;
			// Cancellation is only reported after the load finishes (see OnMetadataWorkerDoWork);
			// a cancelled run makes the completion handlers do nothing.
			metadataWorker = new BackgroundWorker();
			metadataWorker.WorkerSupportsCancellation = true;
			metadataWorker.DoWork += OnMetadataWorkerDoWork;
			metadataWorker.RunWorkerCompleted += OnMetadataWorkerCompleted;
			columnsWorker = new BackgroundWorker();
			columnsWorker.WorkerSupportsCancellation = true;
			columnsWorker.DoWork += OnColumnsWorkerDoWork;
			columnsWorker.RunWorkerCompleted += OnColumnsWorkerCompleted;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public IWizardStep GetView()
		{
			return view;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetView(IWizardStep value)
		{
			view = value;
		}

		public IEnumerable<EventItem> Events
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return events;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				events = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public IList<FilterColumn> GetSources()
		{
			return sources;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		private void SetSources(IList<FilterColumn> value)
		{
			sources = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public IDictionary<EventKey, IEnumerable<FilterColumn>> GetSourcesByEvent()
		{
			return sourcesByEvent;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		private void SetSourcesByEvent(IDictionary<EventKey, IEnumerable<FilterColumn>> value)
		{
			sourcesByEvent = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public IList<FilterComparator> GetComparators()
		{
			return comparators;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		private void SetComparators(IList<FilterComparator> value)
		{
			comparators = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public BindingList<FilterPredicate> GetFilters()
		{
			return filters;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		private void SetFilters(BindingList<FilterPredicate> value)
		{
			filters = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ResetToDefaultSettings()
		{
			// Without an active template the current filters are left untouched.
			if (controller.IsTemplateActive())
			{
				GetFilters().Clear();
				// The cast assumes the selected template is a ProfilerTemplate; any other kind
				// throws here.
				ProfilerTemplate profilerTemplate = (ProfilerTemplate)controller.GetTraceSettings().GetSelectedTemplate();
				foreach (XmlEvent item in profilerTemplate.Session.Events)
				{
					if (item.Predicates != null && item.Predicates.Count > 0)
					{
						// FindEvent may give null here; such an event is skipped.
						EventItem eventItem = controller.GetEventsPanel().FindEvent(item);
						if (eventItem != null)
						{
							AddFiltersFromPredicates(item.Predicates, eventItem);
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes the filters as they are edited now: those of events no longer traced go, and the
		/// others are validated again.
		/// </summary>
		public void AcceptModelChanges()
		{
			// Stale filters go first so they are not validated and do not affect the Next button.
			RemoveStaleFilters();
			string field, message;
			// The copy is iterated, and each TryFormatFilter call sets the Next button, so the
			// button ends up reflecting the last filter in the list.
			foreach (FilterPredicate filter in GetFilters().ToList())
				TryFormatFilter(filter, out field, out message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AreAllFiltersValid()
		{
			// UpdateReadyState uses this result to decide whether Next is enabled.
			if (GetFilters().Count == 0)
			{
				return true;
			}
			return GetFilters().All(f => f.IsValid());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddFiltersFromPredicates(List<XmlBase> predicates, EventItem eventViewModel)
		{
			Devart.Guard.ArgumentNotNull(predicates, "predicates");
			Devart.Guard.ArgumentNotNull(eventViewModel, "eventViewModel");
			FilterPredicate filter = new FilterPredicate();
			filter.Event = eventViewModel;
			// The predicates form one flat sequence in which an operator item comes before the
			// predicate it joins. The operator is stored on the pending filter, and each
			// XmlPredicate completes that filter, adds it and starts a new one for the same event.
			// Example: [P1, AND, P2] gives two filters: P1 with no operator set, and P2 with And.
			// An operator with no predicate after it is dropped.
			foreach (XmlBase item in predicates)
			{
				XmlPredicateOperator xmlPredicateOperator = item as XmlPredicateOperator;
				if (xmlPredicateOperator != null)
				{
					filter.Operator = new PredicateOperator(PredicateOperator.ParseOperatorName(xmlPredicateOperator.Name));
				}
				else
				{
					// Every item that is not an operator is handled as an XmlPredicate.
					XmlPredicate xmlPredicate = item as XmlPredicate;
					// An event column becomes a column source; anything else is wrapped as a
					// SourcePredicate.
					if (xmlPredicate.Source is XmlEventColumn)
					{
						ColumnDefinition source = new ColumnDefinition((XmlEventColumn)xmlPredicate.Source);
						filter.Source = new FilterColumn(source, controller.GetTemplateCatalog());
					}
					else
					{
						SourcePredicate sourcePredicate = new SourcePredicate(xmlPredicate.Source as XmlPredicateSource);
						filter.Source = new FilterColumn(sourcePredicate, controller.GetTemplateCatalog());
					}
					filter.Comparator = new FilterComparator(new ComparisonPredicate(xmlPredicate.Comparator), controller.GetTemplateCatalog());
					filter.Pattern = xmlPredicate.Pattern;
					GetFilters().Add(filter);
					filter = new FilterPredicate();
					filter.Event = eventViewModel;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryFormatFilter(FilterPredicate filter, out string message, out string details)
		{
			Devart.Guard.ArgumentNotNull(filter, "filter");
			// Besides returning the result, this sets the Next button as a side effect.
			if (ValidateFilter(filter, out message, out details))
			{
				controller.SetNextButtonEnabled(true);
				return true;
			}
			controller.SetNextButtonEnabled(false);
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool NeedsReload(IDataConnection connection)
		{
			// A reload is needed on a new connection object, or when either list is still empty,
			// as after construction or after a load that found nothing.
			return !ReferenceEquals(loadedConnection, connection) || GetSources().Count == 0 || GetComparators().Count == 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool IsFilteringEnabled()
		{
			// Both the Filters page and at least one filter are required.
			return controller.GetWizard().HasPageView("Filters") && GetFilters().Count > 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Refresh()
		{
			if (NeedsReload(controller.GetConnection()))
			{
				// Calls are not queued while a worker runs; the running worker's completion
				// handler updates the page.
				if (metadataWorker.IsBusy)
				{
					return;
				}
				WaitControlExtension.BeginWaiting((IWaitContainer)GetView());
				controller.SetNextButtonEnabled(false);
				metadataWorker.RunWorkerAsync();
			}
			else
			{
				// Filters for unchecked events are removed before the column check, so no load is
				// started for them.
				RemoveStaleFilters();
				if (HasUncachedCheckedEvents())
				{
					if (columnsWorker.IsBusy)
					{
						return;
					}
					WaitControlExtension.BeginWaiting((IWaitContainer)GetView());
					controller.SetNextButtonEnabled(false);
					columnsWorker.RunWorkerAsync();
				}
				else
				{
					UpdateReadyState();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool HasUncachedCheckedEvents()
		{
			// An empty cache counts as uncached even when no event is checked. In that case
			// columnsWorker runs and adds nothing, and its completion handler then sets the ready
			// state.
			if (GetSourcesByEvent().Count != 0)
			{
				return Events.Where(e => e.Checked).Any(e => !GetSourcesByEvent().ContainsKey((EventKey)e));
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadSourcesFromConnection(IDataConnection connection)
		{
			Devart.Guard.ArgumentNotNull(connection, "connection");
			IDataConnectionSupport connectionSupport = connection.ConnectionSupport;
			// The connection is opened here when it is closed. Only per-event columns load;
			// sources and comparators are kept.
			if (!connectionSupport.IsOpen)
			{
				connectionSupport.Open();
			}
			ExtendedEventsRepository repository = new ExtendedEventsRepository(connectionSupport);
			LoadEventColumns(repository);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemoveStaleFilters()
		{
			if (GetFilters().Count == 0)
			{
				return;
			}
			List<EventItem> list = Events.Where(e => e.Checked).ToList();
			// Walking backwards lets RemoveAt run without shifting the entries still to be
			// visited. A filter with no event is dropped, and AllEvents filters are always kept.
			for (int i = GetFilters().Count - 1; i >= 0; i--)
			{
				FilterEventMatcher matcher = new FilterEventMatcher();
				matcher.filter2 = GetFilters()[i];
				if (ReferenceEquals(matcher.filter2.Event, null))
				{
					GetFilters().RemoveAt(i);
				}
				else if (!ReferenceEquals(matcher.filter2.Event, EventItem.AllEvents))
				{
					// Events match by package name and system name, compared ordinally, not by
					// reference.
					int index = list.FindIndex(matcher.MatchesEvent);
					if (index < 0)
					{
						GetFilters().RemoveAt(i);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<EventItem> GetCheckedEvents()
		{
			List<EventItem> list = Events.Where(e => e.Checked).ToList();
			if (list.Count > 0)
			{
				// AllEvents is offered first, and only when at least one event is checked;
				// otherwise the list is empty.
				list.Insert(0, EventItem.AllEvents);
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PredicateOperator[] GetPredicateOperators()
		{
			// New operator instances are built on each call, with PredicateOperator.Empty first.
			return new PredicateOperator[]
			{
				PredicateOperator.Empty,
				new PredicateOperator(PredicateOperatorName.Not),
				new PredicateOperator(PredicateOperatorName.And),
				new PredicateOperator(PredicateOperatorName.Or),
				new PredicateOperator(PredicateOperatorName.AndNot),
				new PredicateOperator(PredicateOperatorName.OrNot)
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CancelWork()
		{
			// This only requests cancellation; the workers notice it once their load is done.
			if (metadataWorker.IsBusy)
			{
				metadataWorker.CancelAsync();
			}
			if (columnsWorker.IsBusy)
			{
				columnsWorker.CancelAsync();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsWorkerBusy()
		{
			if (metadataWorker.IsBusy)
			{
				return true;
			}
			return columnsWorker.IsBusy;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateReadyState()
		{
			if (AreAllFiltersValid())
			{
				controller.SetNextButtonEnabled(true);
			}
			else
			{
				controller.SetNextButtonEnabled(false);
			}
			// OnReady runs after the button state is set, whether filters are valid or not.
			GetView().OnReady();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ValidateFilter(FilterPredicate filter, out string message, out string details)
		{
			// Validate receives true only for a filter that leads its group. Among filters sharing
			// its event object, it must be the first. An AllEvents filter must also be first in
			// the whole list, and an event filter must not come after an AllEvents filter.
			// Example: [A1, All, A2, B1] gives A1 true and All, A2 and B1 false.
			FilterEventEquality eventEquality = new FilterEventEquality();
			eventEquality.filter = filter;
			TraceFilterPresenter filtersPanel = controller.GetFiltersPanel();
			// The list comes from the controller's filters panel. If no filter there shares this
			// filter's event, First throws.
			FilterPredicate[] array = filtersPanel.GetFilters().Where(eventEquality.IsFilterForEvent).ToArray();
			if (ReferenceEquals(array.First(), eventEquality.filter))
			{
				if (ReferenceEquals(eventEquality.filter.Event, EventItem.AllEvents))
				{
					if (ReferenceEquals(filtersPanel.GetFilters().First(), eventEquality.filter))
					{
						return eventEquality.filter.Validate(true, out message, out details);
					}
					return eventEquality.filter.Validate(false, out message, out details);
				}
				int filterIndex = filtersPanel.GetFilters().IndexOf(eventEquality.filter);
				int allEventsIndex = -1;
				for (int i = 0; i < filtersPanel.GetFilters().Count; i++)
				{
					FilterPredicate current = filtersPanel.GetFilters()[i];
					if (ReferenceEquals(current.Event, EventItem.AllEvents))
					{
						allEventsIndex = i;
						break;
					}
				}
				if (allEventsIndex >= 0 && filterIndex > allEventsIndex)
				{
					return eventEquality.filter.Validate(false, out message, out details);
				}
				return eventEquality.filter.Validate(true, out message, out details);
			}
			return eventEquality.filter.Validate(false, out message, out details);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadMetadata(IDataConnection connection)
		{
			Devart.Guard.ArgumentNotNull(connection, "connection");
			// This is recorded before loading, so a later failure still leaves the connection
			// marked as loaded.
			loadedConnection = connection;
			IDataConnectionSupport connectionSupport = connection.ConnectionSupport;
			ExtendedEventsRepository repository = new ExtendedEventsRepository(connectionSupport);
			if (!connectionSupport.IsOpen)
			{
				connectionSupport.Open();
			}
			IList<FilterColumn> sourceList = GetSources();
			// The lists are cleared and refilled in place, so code holding them sees the new
			// content.
			sourceList.Clear();
			foreach (SourcePredicate sourcePredicate in repository.GetTypes().OrderBy(s => s.Name))
			{
				sourceList.Add(new FilterColumn(sourcePredicate, controller.GetTemplateCatalog()));
			}
			IList<FilterComparator> comparatorList = GetComparators();
			comparatorList.Clear();
			foreach (ComparisonPredicate comparisonPredicate in repository.GetComparisonOperators().OrderBy(c => c.Name))
			{
				comparatorList.Add(new FilterComparator(comparisonPredicate, controller.GetTemplateCatalog()));
			}
			// Columns load for every checked event, which RebindFilters depends on later.
			LoadEventColumns(repository);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadEventColumns(ExtendedEventsRepository repository)
		{
			IDictionary<EventKey, IEnumerable<FilterColumn>> dictionary = GetSourcesByEvent();
			foreach (EventKey eventKey in Events.Where(e => e.Checked).Select(e => (EventKey)e))
			{
				// Events already cached are skipped, so each event is queried only once per
				// presenter.
				if (!dictionary.ContainsKey(eventKey))
				{
					IEnumerable<ColumnDefinition> columns = repository.GetColumns(eventKey.GetPackage().GetId(), eventKey.Name);
					// Columns of type "readonly" are excluded and the rest are sorted by name.
					// ToArray builds the FilterColumn objects now, on the worker thread, and not
					// on each later read.
					IEnumerable<FilterColumn> value = columns
						.Where(c => c.GetColumnType() != "readonly")
						.OrderBy(c => c.Name)
						.Select(c => new FilterColumn(c, controller.GetTemplateCatalog()))
						.ToArray();
					dictionary.Add(eventKey, value);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RebindFilters()
		{
			if (GetFilters().Count == 0)
			{
				return;
			}
			List<EventItem> list = Events.Where(e => e.Checked).ToList();
			// With no event checked, every filter is removed, AllEvents ones included.
			if (list.Count == 0)
			{
				GetFilters().Clear();
				return;
			}
			for (int i = GetFilters().Count - 1; i >= 0; i--)
			{
				EventNameMatcher eventNameMatcher = new EventNameMatcher();
				eventNameMatcher.eventViewModel = GetFilters()[i].Event;
				if (ReferenceEquals(eventNameMatcher.eventViewModel, EventItem.AllEvents))
				{
					continue;
				}
				if (eventNameMatcher.eventViewModel == null)
				{
					GetFilters().RemoveAt(i);
				}
				else
				{
					int index = list.FindIndex(eventNameMatcher.MatchesEventName);
					if (index < 0)
					{
						GetFilters().RemoveAt(i);
					}
					else
					{
						// The filter is matched by name, then given the current event instance,
						// because ValidateFilter groups filters by reference.
						FilterPredicate filter = GetFilters()[i];
						filter.Event = list[index];
						if (filter.Source != null)
						{
							ColumnSourceMatcher columnMatcher = new ColumnSourceMatcher();
							columnMatcher.eventMatcher = eventNameMatcher;
							columnMatcher.originalEventColumn = (ColumnDefinition)filter.Source;
							// A null conversion means the source is not an event column, so it is
							// looked up among predicate sources by package and name.
							if (columnMatcher.originalEventColumn == null)
							{
								PredicateSourceMatcher sourceMatcher = new PredicateSourceMatcher();
								sourceMatcher.columnMatcher = columnMatcher;
								sourceMatcher.eventNameMatcher = eventNameMatcher;
								sourceMatcher.originalPredicateSource = (SourcePredicate)filter.Source;
								filter.Source = GetSources().FirstOrDefault(sourceMatcher.MatchesPredicateSource);
							}
							else
							{
								// The new event is always in the cache, since LoadMetadata has
								// loaded every checked event before this runs. When no column of
								// that name exists, the source becomes null.
								filter.Source = GetSourcesByEvent()[(EventKey)filter.Event].FirstOrDefault(columnMatcher.MatchesColumnSource);
							}
						}
						if (filter.Comparator != null)
						{
							ComparatorMatcher comparatorMatcher = new ComparatorMatcher();
							comparatorMatcher.eventNameMatcher = eventNameMatcher;
							comparatorMatcher.originalComparator = (ComparisonPredicate)filter.Comparator;
							// Comparators match by package and name against the reloaded list; if
							// none matches, the comparator becomes null.
							filter.Comparator = GetComparators().FirstOrDefault(comparatorMatcher.MatchesComparator);
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnMetadataWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			LoadMetadata(controller.GetConnection());
			// Cancellation is read only after LoadMetadata returns, so a cancelled run still
			// completes its load.
			e.Cancel = ((BackgroundWorker)sender).CancellationPending;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnMetadataWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// When the run was cancelled or controller.IsLoaded() returns true, the result is
			// ignored, including ending the wait state.
			if (!e.Cancelled && !controller.IsLoaded())
			{
				WaitControlExtension.EndWaiting((IWaitContainer)GetView());
				if (e.Error == null)
				{
					RebindFilters();
					// Next is enabled first, and UpdateReadyState may then disable it again if any
					// filter is invalid.
					controller.SetNextButtonEnabled(true);
					UpdateReadyState();
				}
				else
				{
					controller.ShowErrorDialog(GetView(), e.Error);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnColumnsWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			LoadSourcesFromConnection(controller.GetConnection());
			e.Cancel = ((BackgroundWorker)sender).CancellationPending;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnColumnsWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// No rebind is needed here because sources and comparators are unchanged; only new
			// event columns were added.
			if (!e.Cancelled && !controller.IsLoaded())
			{
				WaitControlExtension.EndWaiting((IWaitContainer)GetView());
				if (e.Error == null)
				{
					controller.SetNextButtonEnabled(true);
					UpdateReadyState();
				}
				else
				{
					controller.ShowErrorDialog(GetView(), e.Error);
				}
			}
		}

		/// <summary>
		/// Holds the filter that MatchesEvent compares against, for use as a FindIndex predicate.
		/// </summary>
		private sealed class FilterEventMatcher
		{
			public FilterPredicate filter2;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public FilterEventMatcher()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool MatchesEvent(EventItem item)
			{
				return string.Equals(filter2.Event.GetPackageName(), item.GetPackageName(), StringComparison.Ordinal) && string.Equals(filter2.Event.SystemName, item.SystemName, StringComparison.Ordinal);
			}
		}

		/// <summary>
		/// Groups filters by their event object. A filter whose event is null matches other filters
		/// with a null event.
		/// </summary>
		private sealed class FilterEventEquality
		{
			public FilterPredicate filter;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public FilterEventEquality()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool IsFilterForEvent(FilterPredicate f)
			{
				return ReferenceEquals(f.Event, filter.Event);
			}
		}

		private sealed class EventNameMatcher
		{
			public EventItem eventViewModel;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public EventNameMatcher()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool MatchesEventName(EventItem item)
			{
				return string.Equals(eventViewModel.GetPackageName(), item.GetPackageName(), StringComparison.Ordinal) && string.Equals(eventViewModel.SystemName, item.SystemName, StringComparison.Ordinal);
			}
		}

		private sealed class ColumnSourceMatcher
		{
			public EventNameMatcher eventMatcher;

			public ColumnDefinition originalEventColumn;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ColumnSourceMatcher()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool MatchesColumnSource(FilterColumn source)
			{
				// A null conversion means this list entry is not an event column, so it cannot
				// match.
				ColumnDefinition column = (ColumnDefinition)source;
				if (column == null)
				{
					return false;
				}
				// Only the column name is compared, because the list searched already belongs to
				// the right event.
				return string.Equals(column.Name, originalEventColumn.Name, StringComparison.Ordinal);
			}
		}

		private sealed class PredicateSourceMatcher
		{
			public ColumnSourceMatcher columnMatcher;

			public EventNameMatcher eventNameMatcher;

			public SourcePredicate originalPredicateSource;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public PredicateSourceMatcher()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool MatchesPredicateSource(FilterColumn source)
			{
				SourcePredicate sourcePredicate = (SourcePredicate)source;
				if (sourcePredicate == null)
				{
					return false;
				}
				// Both package name and name must match ordinally, because different packages may
				// use the same name.
				return string.Equals(sourcePredicate.PackageName, originalPredicateSource.PackageName, StringComparison.Ordinal) && string.Equals(sourcePredicate.Name, originalPredicateSource.Name, StringComparison.Ordinal);
			}
		}

		private sealed class ComparatorMatcher
		{
			public EventNameMatcher eventNameMatcher;

			public ComparisonPredicate originalComparator;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ComparatorMatcher()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool MatchesComparator(FilterComparator comparator)
			{
				// Unlike the source matchers, this converts each comparator without checking for
				// null.
				ComparisonPredicate comparisonPredicate = (ComparisonPredicate)comparator;
				return string.Equals(comparisonPredicate.PackageName, originalComparator.PackageName, StringComparison.Ordinal) && string.Equals(comparisonPredicate.Name, originalComparator.Name, StringComparison.Ordinal);
			}
		}
	}
}
