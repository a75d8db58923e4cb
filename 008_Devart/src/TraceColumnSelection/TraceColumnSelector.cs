#pragma warning disable 1591

namespace TraceColumnSelection
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Linq;

	using Devart;
	using Devart.SytaTor.SqlServer.Trace.Template;
	using Devart.Shell.Controls;

	using ActionMenus;
	using EventColumns;
	using Models;
	using Tracing.Columns;

	using EventItem = Enums.EventItem;
	using EventKey = Enums.EventKey;
	using ColumnInfo = Sources.ColumnInfo;
	using IWizardStep = Presentation.IWizardStep;
	using TraceWizardController = Presentation.TraceWizardController;
	using ColumnDefinition = global::ColumnDefinition;
	using ActionDefinition = global::ActionDefinition;

	internal class TraceColumnSelector
	{
		private TraceWizardController controller;
		private IEnumerable<EventItem> events;
		private IDictionary<EventKey, IEnumerable<FilterColumn>> eventColumns;
		private IList<ActionMenuItem> actions;
		private List<EventColumnModel> excludedColumns;
		private Devart.SytaTor.IDataConnection currentConnection;
		private BackgroundWorker loadWorker;
		private IWizardStep waitContainer;

		private BindingList<EventColumnModel> activeColumns;
		private BindingList<ColumnKey> templateColumns;

		/// <summary>
		/// Initializes a new instance of the <see cref="TraceColumnSelector"/> class.
		/// </summary>
		/// <param name="presenter">The <see cref="TraceWizardController"/> object that supplies the events, filters and actions of the wizard.</param>
		public TraceColumnSelector(TraceWizardController presenter)
		{
			Guard.ArgumentNotNull(presenter, "presenter");

			controller = presenter;
			events = controller.GetEventsPanel().Events;
			eventColumns = controller.GetFiltersPanel().GetSourcesByEvent();
			actions = controller.GetActionsPanel().Actions;

			ActiveColumns = new BindingList<EventColumnModel>();
			TemplateColumns = new BindingList<ColumnKey>();

			excludedColumns = new List<EventColumnModel>();
			loadWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
			loadWorker.DoWork += OnLoadDoWork;
			loadWorker.RunWorkerCompleted += OnLoadCompleted;
		}

		/// <summary>
		/// Gets or sets the wizard step that shows the wait indicator while columns are loaded.
		/// </summary>
		/// <value>
		/// The wizard step.
		/// </value>
		public IWizardStep WaitContainer
		{
			get { return waitContainer; }
			set { waitContainer = value; }
		}

		/// <summary>
		/// Gets a binding list of event class columns selected for the profiling session.
		/// </summary>
		public BindingList<EventColumnModel> ActiveColumns
		{
			get { return activeColumns; }
			private set { activeColumns = value; }
		}

		/// <summary>
		/// Gets a binding list of the columns the profiling session is grouped by.
		/// </summary>
		public BindingList<ColumnKey> TemplateColumns
		{
			get { return templateColumns; }
			private set { templateColumns = value; }
		}

		/// <summary>
		/// Modifies a user interface to display the events and event classes included in the default trace template.
		/// </summary>
		public void ResetToDefaultSettings()
		{
			if (controller.IsTemplateActive())
			{
				ClearColumns();
				// The default settings are applied in this order: clear everything, set the
				// grouping keys, then rebuild. This lets RebuildColumns move the grouped columns
				// into the excluded list.
				var template = (ProfilerTemplate)controller.GetTraceSettings().GetSelectedTemplate();
				SetTemplateColumns(template.Columns);
				RebuildColumns(controller.GetConnection()); 
			}
		}

		/// <summary>
		/// Replaces the grouping columns with the columns of a template.
		/// </summary>
		/// <param name="columns">The checked columns of the template.</param>
		public void SetTemplateColumns(List<XmlCheckedColumn> columns)
		{
			Guard.ArgumentNotNull(columns, "columns");

			BindingList<ColumnKey> groups = TemplateColumns;
			groups.Clear();

			for (int i = 0; i < columns.Count; i++)
			{
				var s = columns[i];
				// A null entry aborts the method after the earlier entries have already been
				// added, which leaves the grouping half-filled.
				if (s == null)
					throw new InvalidOperationException("The checked column must be specified.");
				groups.Add(new ColumnKey(s.Name, controller.GetTemplateCatalog().Format(s.Name), new ColumnInfo(s.Type)));
			}
		}

		/// <summary>
		/// Loads the columns for the current connection, fetching the filter data in the background when needed.
		/// </summary>
		public void LoadAsync()
		{
			// The filter data is fetched on a worker thread only when the filters panel asks for
			// it. Otherwise the columns are updated at once and the step is marked ready.
			if (controller.GetFiltersPanel().HasUncachedCheckedEvents())
			{
				// A second request made while a load is still running is ignored, not queued.
				if (loadWorker.IsBusy)
				{
					return;
				}
				((IWaitContainer)WaitContainer).BeginWaiting();
				// The Next button stays disabled until OnLoadCompleted succeeds. After an error it
				// is not re-enabled.
				controller.SetNextButtonEnabled(false);
				loadWorker.RunWorkerAsync(controller);
			}
			else
			{
				UpdateColumns(controller.GetConnection());
				WaitContainer.OnReady();
			}
		}

		internal bool HasColumns()
		{
			return controller.GetWizard().HasPageView("Columns") && (ActiveColumns.Count > 0 || TemplateColumns.Count > 0);
		}

		public bool IsConnectionChanged(Devart.SytaTor.IDataConnection connection)
		{
			// An empty active list counts as a change, so that UpdateColumns performs a full
			// rebuild rather than a synchronization.
			return !ReferenceEquals(currentConnection, connection) || ActiveColumns.Count == 0;
		}

		/// <summary>
		/// Terminates the loading thread started by <see cref="LoadAsync"/>.
		/// </summary>
		public void CancelLoad()
		{
			if (loadWorker.IsBusy)
			{
				loadWorker.CancelAsync();
			}
		}

		/// <summary>
		/// Gets the value indicating whether columns are being loaded.
		/// </summary>
		public bool IsLoading
		{
			get { return loadWorker.IsBusy; }
		}

		private void UpdateColumns(Devart.SytaTor.IDataConnection connection)
		{
			if (IsConnectionChanged(connection))
			{
				RebuildColumns(connection);
			}
			else
			{
				SynchronizeColumns();
			}
		}

		/// <summary>
		/// Rebuilds the columns from the checked events and actions.
		/// </summary>
		/// <param name="connection">The <see cref="Devart.SytaTor.IDataConnection"/> object that represents the connection the columns belong to.</param>
		public void RebuildColumns(Devart.SytaTor.IDataConnection connection)
		{
			Guard.ArgumentNotNull(connection, "connection");

			currentConnection = connection;
			ActiveColumns.Clear();
			var checkedEvents = events.Where((a) => a.Checked).Select((a) => (EventKey)a);
			foreach (var s in checkedEvents)
			{
				foreach (ColumnDefinition definition in eventColumns[s])
				{
					if (definition != null)
					{
						ActiveColumns.Add(new EventColumnModel(s, definition, controller.GetTemplateCatalog()));
					}
				}
			}
			var checkedColumns = actions.Where((a) => a.Checked);
			foreach (ActionDefinition action in checkedColumns)
			{
				if (action != null)
				{
					ActiveColumns.Add(new EventColumnModel(action, controller.GetTemplateCatalog()));
				}
			}

			if (TemplateColumns.Count > 0)
			{
				excludedColumns.Clear();
				// Grouping keys with no matching active column are dropped first, so the pass
				// below only moves columns that are still grouped. Both loops walk backwards so
				// that RemoveAt does not shift the items still to be visited.
				for (int i = TemplateColumns.Count - 1; i >= 0; i--)
				{
					ColumnKey group = TemplateColumns[i];
					if (ActiveColumns.FirstOrDefault(e => e == group) == null)
					{
						TemplateColumns.RemoveAt(i);
					}
				}

				for (int i = ActiveColumns.Count - 1; i >= 0; i--)
				{
					EventColumnModel column = ActiveColumns[i];
					if (TemplateColumns.FirstOrDefault(name => column == name) != null)
					{
						ActiveColumns.RemoveAt(i);
						excludedColumns.Add(column);
					}
				}
			}
		}

		/// <summary>
		/// Removes the columns whose events or actions are no longer checked.
		/// </summary>
		public void PruneColumns()
		{
			if (ActiveColumns.Count == 0 && excludedColumns.Count == 0)
			{
				return;
			}

			var checkedEvents = events.Where((a) => a.Checked).Select((a) => (EventKey)a);
			var checkedEventsArr = checkedEvents.ToArray();
			for (int i = ActiveColumns.Count - 1; i >= 0; i--)
			{
				var column = ActiveColumns[i];
				if (!column.IsAction() && checkedEventsArr.Count(a => column.MatchesEvent(a)) == 0)
				{
					for (int j = ActiveColumns.Count - 1; j >= 0; j--)
					{
						var c = ActiveColumns[j];
						if (column.HasSameSource(c))
						{
							ActiveColumns.RemoveAt(j);
							// Removing an item below i shifts the outer index as well. If
							// three columns share a source at indexes 2, 3 and 4 and i is 4, all
							// three are removed and i is decremented for the two below it.
							if (j < i) i--;
						}
					}
					// The excluded copies of the same source are dropped too, so that restoring
					// them later cannot bring back columns whose event is unchecked.
					excludedColumns.RemoveAll(c => c.HasSameSource(column));
				}
			}
			for (int i = excludedColumns.Count - 1; i >= 0; i--)
			{
				var column = excludedColumns[i];
				if (!column.IsAction() && checkedEventsArr.Count(a => column.MatchesEvent(a)) == 0)
				{
					excludedColumns.Remove(column);
				}
			}

			var checkedColumns = actions.Where((a) => a.Checked);
			var checkedColumnsArr = checkedColumns.Select((a) => (ActionDefinition)a).ToArray();
			for (int i = ActiveColumns.Count - 1; i >= 0; i--)
			{
				var column = ActiveColumns[i];
				if (column.IsAction() && checkedColumnsArr.Count(c => column.MatchesAction(c)) == 0)
				{
					ActiveColumns.RemoveAt(i);
				}
			}
			for (int i = excludedColumns.Count - 1; i >= 0; i--)
			{
				var column = excludedColumns[i];
				if (column.IsAction() && checkedColumnsArr.Count(c => column.MatchesAction(c)) == 0)
				{
					excludedColumns.RemoveAt(i);
				}
			}

			// A grouping key survives only while at least one excluded column still backs it. Once
			// its last column has been pruned, the key is removed so the Group By box never shows
			// an empty group.
			for (int i = TemplateColumns.Count - 1; i >= 0; i--)
			{
				var name = TemplateColumns[i];
				if (excludedColumns.Count(c => c == name) == 0)
				{
					TemplateColumns.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Brings the columns in line with the checked events and actions, adding new ones and removing stale ones.
		/// </summary>
		public void SynchronizeColumns()
		{
			// Nothing is built from scratch here. When both lists are empty, RebuildColumns is
			// expected to run instead, and IsConnectionChanged reports true whenever ActiveColumns
			// is empty.
			if (ActiveColumns.Count == 0 && TemplateColumns.Count == 0)
			{
				return;
			}

			var checkedEvents = new List<KeyValuePair<EventKey, IEnumerable<FilterColumn>>>();
			var checkedEventsArr = events.Where((a) => a.Checked).Select((a) => (EventKey)a);
			foreach (var kv in checkedEventsArr)
			{
				checkedEvents.Add(new KeyValuePair<EventKey, IEnumerable<FilterColumn>>(kv, eventColumns[kv]));
			}
			for (int i = ActiveColumns.Count - 1; i >= 0; i--)
			{
				var column = ActiveColumns[i];
				if (!column.IsAction() && checkedEvents.Count(a => column.MatchesEvent(a.Key)) == 0)
				{
					for (int j = ActiveColumns.Count - 1; j >= 0; j--)
					{
						var c = ActiveColumns[j];
						if (column.HasSameSource(c))
						{
							ActiveColumns.RemoveAt(j);
							if (j < i) i--;
						}
					}
					excludedColumns.RemoveAll(c => c.HasSameSource(column));
				}
			}
			for (int i = excludedColumns.Count - 1; i >= 0; i--)
			{
				var column = excludedColumns[i];
				if (!column.IsAction() && checkedEvents.Count(a => column.MatchesEvent(a.Key)) == 0)
				{
					excludedColumns.Remove(column);
				}
			}

			// New columns are added only for events that have no columns yet in either list. This
			// keeps the current grouping and order for events that were already present.
			foreach (var kv in checkedEvents)
			{
				if (ActiveColumns.Count(a => a.MatchesEvent(kv.Key)) == 0 && excludedColumns.Count(a => a.MatchesEvent(kv.Key)) == 0)
				{
					foreach (FilterColumn c in kv.Value)
					{
						var column = (ColumnDefinition)c;
						if (column != null)
						{
							var t = new EventColumnModel(kv.Key, column, controller.GetTemplateCatalog());
							// If a new column's name is already grouped, it goes straight into the
							// excluded list, so the grouping covers columns from newly checked
							// events as well.
							if (TemplateColumns.Count(name => string.Equals(name.GetName(), column.Name, StringComparison.Ordinal)) == 0)
							{
								ActiveColumns.Add(t);
							}
							else
							{
								excludedColumns.Add(t);
							}
						}
					}
				}
			}

			var checkedColumns = actions.Where((a) => a.Checked);
			var checkedColumnsArr = checkedColumns.ToArray();
			for (int i = ActiveColumns.Count - 1; i >= 0; i--)
			{
				var column = ActiveColumns[i];
				if (column.IsAction() && checkedColumnsArr.Count(a => column.MatchesAction((ActionDefinition)a)) == 0)
				{
					ActiveColumns.RemoveAt(i);
				}
			}
			for (int i = excludedColumns.Count - 1; i >= 0; i--)
			{
				var column = excludedColumns[i];
				if (column.IsAction() && checkedColumnsArr.Count(a => column.MatchesAction((ActionDefinition)a)) == 0)
				{
					excludedColumns.RemoveAt(i);
				}
			}
			foreach (var c in checkedColumnsArr)
			{
				ActionDefinition act = (ActionDefinition)c;
				if (act != null)
				{
					if (ActiveColumns.Count(a => a.MatchesAction(act)) == 0 && excludedColumns.Count(a => a.MatchesAction(act)) == 0)
					{
						ActiveColumns.Add(new EventColumnModel(act, controller.GetTemplateCatalog()));
					}
				}
			}
			for (int i = TemplateColumns.Count - 1; i >= 0; i--)
			{
				var name = TemplateColumns[i];
				if (excludedColumns.Count(c => c == name) == 0)
				{
					TemplateColumns.RemoveAt(i);
				}
			}
		}

		public void SetColumnChecked(EventColumnModel column, bool grouped)
		{
			var columns = ActiveColumns;
			var groups = TemplateColumns;
			if (grouped)
			{
				// All action columns are grouped together: grouping one moves every action column
				// into the excluded list and the Group By box.
				if (column.IsAction())
				{
					for (int i = columns.Count - 1; i >= 0; i--)
					{
						EventColumnModel c = columns[i];
						if (c.IsAction())
						{
							columns.RemoveAt(i);
							excludedColumns.Add(c);
							groups.Add((ColumnKey)c);
						}
					}
				}
				else
				{
					var toRemove = new List<EventColumnModel>();
					for (int i = columns.Count - 1; i >= 0; i--)
					{
						var c = columns[i];
						if (column.HasSameSource(c))
						{
							columns.RemoveAt(i);
							excludedColumns.Add(c);
							toRemove.Add(c);
						}
					}

					// Grouping one event's column also hides the same-named columns of other
					// events, because the grouping is by column name. Only the source's own
					// columns become grouping keys.
					for (int i = columns.Count - 1; i >= 0; i--)
					{
						var c = columns[i];
						if (toRemove.Find(t => string.Equals(t.GetColumnName(), c.GetColumnName(), StringComparison.Ordinal)) != null)
						{
							columns.RemoveAt(i);
							excludedColumns.Add(c);
						}
					}

					foreach (var c in toRemove)
					{
						groups.Add((ColumnKey)c);
					}
				}
			}
			else
			{
				for (int i = columns.Count - 1; i >= 0; i--)
				{
					var c = columns[i];
					if (string.Equals(c.GetColumnName(), column.GetColumnName(), StringComparison.Ordinal))
					{
						columns.RemoveAt(i);
						excludedColumns.Add(c);
					}
				}
				groups.Add((ColumnKey)column);
			}
		}

		public void MoveAllColumns()
		{
			if (ActiveColumns.Count == 0)
			{
				return;
			}
			var columns = ActiveColumns;
			var groups = TemplateColumns;
			for (int i = columns.Count - 1; i >= 0; i--)
			{
				EventColumnModel c = columns[i];
				columns.RemoveAt(i);
				excludedColumns.Add(c);

				// Each outer step groups one name and removes its duplicates. Every removal below
				// i also decrements i, for the same reason as in PruneColumns.
				for (int j = columns.Count - 1; j >= 0; j--)
				{
					var cc = columns[j];
					if (string.Equals(c.GetColumnName(), cc.GetColumnName(), StringComparison.Ordinal))
					{
						columns.RemoveAt(j);
						excludedColumns.Add(cc);
						i--;
					}
				}
				groups.Add((ColumnKey)c);
			}
		}

		/// <summary>
		/// Only the excluded columns that match this key go back to the active list. They are
		/// appended to the end, so their original order is not kept.
		/// </summary>
		public void RemoveTemplateColumn(ColumnKey name)
		{
			var columns = ActiveColumns;
			for (int i = excludedColumns.Count - 1; i >= 0; i--)
			{
				var c = excludedColumns[i];
				if (c == name)
				{
					excludedColumns.RemoveAt(i);
					columns.Add(c);
				}
			}
			TemplateColumns.Remove(name);
		}


		public void RestoreExcludedColumns()
		{
			if (excludedColumns.Count == 0)
			{
				return;
			}

			var columns = ActiveColumns;
			for (int i = 0; i < excludedColumns.Count; i++)
			{
				columns.Add(excludedColumns[i]);
			}
			excludedColumns.Clear();
			TemplateColumns.Clear();
		}

		/// <summary>
		/// Moves an item in the Group By box one position up, or to a specified position.
		/// </summary>
		/// <param name="sourceIndex">The zero based index of the item to move.</param>
		/// <param name="destIndex">The zero based index of the location to move to, or a negative value to move one position up.</param>
		/// <returns>-1 if the item was not moved; otherwise the new index when no destination is given, or the source index.</returns>
		public int MoveColumnUp(int sourceIndex, int destIndex = -1)
		{
			// Index 0 cannot move up, so it returns -1. When a destIndex is given, the return
			// value is the original sourceIndex, not the new position.
			if (sourceIndex > 0)
			{
				ColumnKey name = TemplateColumns[sourceIndex];
				TemplateColumns.RemoveAt(sourceIndex);
				if (destIndex < 0)
				{
					destIndex = sourceIndex = sourceIndex - 1;
				}
				TemplateColumns.Insert(destIndex, name);
				return sourceIndex;
			}
			return -1;
		}

		/// <summary>
		/// Moves an item in the Group By box one position down, or to a specified position.
		/// </summary>
		/// <param name="sourceIndex">The zero based index of the item to move.</param>
		/// <param name="destIndex">The zero based index of the location to move to, or a negative value to move one position down.</param>
		/// <returns>-1 if the item was not moved; otherwise the new index when no destination is given, or the source index.</returns>
		public int MoveColumnDown(int sourceIndex, int destIndex = -1)
		{
			// The last item cannot move down. The insert happens after the removal, so destIndex
			// counts positions in the list that is one item shorter.
			if (sourceIndex >= 0 && TemplateColumns.Count - 1 > sourceIndex)
			{
				ColumnKey name = TemplateColumns[sourceIndex];
				TemplateColumns.RemoveAt(sourceIndex);
				if (destIndex < 0)
				{
					destIndex = sourceIndex = sourceIndex + 1;
				}
				TemplateColumns.Insert(destIndex, name);
				return sourceIndex;
			}
			return -1;
		}

		/// <summary>
		/// Moves an item in the Group By box from a specified position to another.
		/// </summary>
		/// <param name="sourceIndex">The zero based index of the item to move.</param>
		/// <param name="destIndex">The zero based index of the location to move to.</param>
		/// <returns>-1 if the item was not moved; otherwise the source index.</returns>
		public int MoveColumn(int sourceIndex, int destIndex)
		{
			if (sourceIndex < destIndex)
			{
				return MoveColumnDown(sourceIndex, destIndex);
			}
			else if (sourceIndex > destIndex)
			{
				return MoveColumnUp(sourceIndex, destIndex);
			}
			return -1;
		}

		/// <summary>
		/// Takes the columns as they are chosen now: those of events and actions no longer traced go.
		/// </summary>
		public void AcceptModelChanges()
		{
			PruneColumns();
		}

		internal void ClearColumns()
		{
			ActiveColumns.Clear();
			TemplateColumns.Clear();
			excludedColumns.Clear();
		}

		private void OnLoadDoWork(object sender, DoWorkEventArgs e)
		{
			controller.GetFiltersPanel().LoadSourcesFromConnection(controller.GetConnection());
			// Cancellation is checked only after the filter load has finished, so CancelAsync
			// cannot interrupt the load itself. It only stops the completion handler from being
			// used.
			e.Cancel = ((BackgroundWorker)sender).CancellationPending;
		}

		private void OnLoadCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Whether the load was cancelled or the controller reports that it is loaded,
			// EndWaiting is skipped, and the wait indicator is left for other code to close.
			if (e.Cancelled || controller.IsLoaded())
			{
				return;
			}
			((IWaitContainer)WaitContainer).EndWaiting();
			if (e.Error == null)
			{
				// This runs on the thread that started the worker, so it is the place where the
				// bound lists may be changed.
				UpdateColumns(controller.GetConnection());
				WaitContainer.OnReady();
				controller.SetNextButtonEnabled(true);
			}
			else
			{
				controller.ShowErrorDialog(WaitContainer, e.Error);
			}
		}
	}
}

#pragma warning restore 1591
