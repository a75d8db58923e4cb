/*
 * Drives the index manager screen. It owns the IndexManager, the two DataTables the view binds to,
 * and the background task that runs each operation. Refresh, Fix, Export and the two script
 * commands each go through ExecuteAsync. That method runs the work on a pool thread and posts
 * success, error and finish steps back to the synchronization context captured at the call.
 * Initialize must run before any command, because each command reads the manager it creates.
 * Per-index progress arrives through OnTaskProgress and is written into the action-required table
 * on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;

using Devart.Shell;
using Devart.Shell.Utils;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.SqlServer;

namespace Devart.SytaTor.IndexManager
{
	/// <summary>
	/// Acts as the manager's progress listener, so task notifications come back here, possibly on a
	/// worker thread.
	/// </summary>
	class IndexManagerPresenter : IProgressListener
	{
		public const string ColChecked = "Checked";
		public const string ColActionType = "ActionType";
		public const string ColIndexName = "IndexName";
		public const string ColParentName = "ParentName";
		public const string ColIndexType = "IndexType";
		public const string ColParentType = "ParentType";
		public const string ColIndexSizePages = "IndexSizePages";
		public const string ColIndexSizeMb = "IndexSizeMb";
		public const string ColPartitionNumber = "PartitionNumber";
		public const string ColPartitionRowCount = "PartitionRowCount";
		public const string ColFragmentation = "IndexFragmentation";
		public const string ColReason = "Reason";
		public const string ColResult = "Result";
		public const string ColIndexItemInstance = "IndexItemInstance";
		public const string ColException = "Exception";
		IndexManager manager;
		IndexManagerView view;
		ISchemaObjectNameConverter nameConverter;
		/// <summary>
		/// The task and token source are replaced on each ExecuteAsync; IsBusy and Cancel read
		/// whichever pair is current.
		/// </summary>
		Task currentTask;
		CancellationTokenSource cancellationTokenSource;
		/// <summary>
		/// This presenter's own copy of the options; the manager's model holds the same reference
		/// once Initialize has run.
		/// </summary>
		IndexManagerOptions localOptions;

		/// <summary>
		/// Only this table has the Checked, Result and Exception columns; FillDataTable checks for
		/// them so it can fill both table shapes.
		/// </summary>
		DataTable dtActionRequired = new DataTable("dtActionRequired");
		DataTable dtNoActionRequired = new DataTable("dtNoActionRequired");
		/// <summary>
		/// Maps internal column names to localized headers for the view and for CSV export.
		/// Checked, ParentType, IndexItemInstance and Exception have no entry, so no table passed
		/// to GetExportDataTable's renaming loop may contain them.
		/// </summary>
		Dictionary<string, string> columnNamesMap = new Dictionary<string, string>()
		{
			{ColActionType, SqlIndexManagerSR.ColumnFixType},
			{ColIndexName, SqlIndexManagerSR.ColumnIndexName},
			{ColParentName, SqlIndexManagerSR.ColumnOwnerObjectName},
			{ColIndexType, SqlIndexManagerSR.ColumnIndexType},
			{ColIndexSizePages, SqlIndexManagerSR.ColumnIndexSizePages},
			{ColIndexSizeMb, SqlIndexManagerSR.ColumnIndexSizeMb},
			{ColPartitionNumber, SqlIndexManagerSR.ColumnPartitionNumber},
			{ColPartitionRowCount, SqlIndexManagerSR.ColumnRowsInPartition},
			{ColFragmentation, SqlIndexManagerSR.ColumnFragmentation},
			{ColReason, SqlIndexManagerSR.ColumnReasonToFix},
			{ColResult, SqlIndexManagerSR.ColumnResult}
		};

		public IndexManagerPresenter(IndexManagerView view)
		{
			Guard.ArgumentNotNull(view, "view");
			this.view = view;

			InitializeDataTables();
		}

		/// <summary>
		/// True from the moment ExecuteAsync starts a task until that task finishes, whether it
		/// succeeded or not.
		/// </summary>
		public bool IsBusy
		{
			get { return this.currentTask != null && !this.currentTask.IsCompleted; }
		}

		public int ActionItemsCount
		{
			get { return this.dtActionRequired.Rows.Count; }
		}

		public int NoActionItemsCount
		{
			get { return this.dtNoActionRequired.Rows.Count; }
		}

		public int CheckedItemsCount
		{
			get
			{
				return this.GetCheckedItems().Count;
			}
		}

		IndexManager Manager
		{
			get
			{
				Guard.ArgumentNotNull(this.manager, "manager");
				return this.manager;
			}
		}

		/// <summary>
		/// A clone is kept rather than the caller's object. A manager that already exists keeps its
		/// old options reference; only the next Initialize picks up the new copy.
		/// </summary>
		public void SetOptions(IndexManagerOptions options)
		{
			this.localOptions = (IndexManagerOptions)options.Clone();
		}

		/// <summary>
		/// Replaces the manager for a new link. It first cancels and waits for any running task, so
		/// no old work still writes through the old manager. Then it clears the old manager's
		/// errors and disposes it. nameConverter stays null when no container is given.
		/// </summary>
		public void Initialize(IIndexManagerLink link, IIocContainer container, IErrorProvider errorProvider)
		{
			Guard.ArgumentNotNull(link, "link");

			this.nameConverter = container != null ? container.Resolve<ISchemaObjectNameConverter>() : null;

			this.Cancel();
			if (this.IsBusy)
			{
				try
				{
					// Waiting rethrows the task's failure wrapped in an AggregateException; that
					// is ignored because the old work is being abandoned.
					this.currentTask.Wait();
				}
				catch (AggregateException)
				{
				}
			}
			if (this.manager != null)
			{
				if (this.manager.ErrorProvider != null)
				{
					ServiceManager.ErrorList.RemoveErrors(this.manager.ErrorProvider);
				}
				this.manager.TryDispose();
			}

			// Global options are cloned only on the first call; later calls reuse localOptions,
			// including any edits made through ShowOptions.
			if (this.localOptions == null)
			{
				this.localOptions = (IndexManagerOptions)((ICloneable)ServiceManager.Options.GetOptionGroup("SqlIndexManagerOptions")).Clone();
			}
			this.manager = new IndexManager(container, new IndexManagerModel()
			{
				Link = link,
				Options = localOptions
			});
			this.manager.ProgressListener = this;
			this.manager.ErrorProvider = errorProvider;
		}
		
		/// <summary>
		/// Rows are matched by reference to the IndexItem instance; the first match is selected and
		/// no match leaves the selection unchanged.
		/// </summary>
		public void NavigateToIndexItem(IndexItem indexItem)
		{
			for (int i = 0; i < this.dtActionRequired.Rows.Count; i++)
			{
				if (this.dtActionRequired.Rows[i][ColIndexItemInstance] == indexItem)
				{
					this.view.SelectActionRow(i);
					return;
				}
			}
		}

		public void ShowOptions()
		{
			// The form receives the same options instance the current manager's model holds,
			// unless SetOptions has replaced it since Initialize.
			using (SqlIndexManagerOptionsForm optionsForm = new SqlIndexManagerOptionsForm())
			{
				optionsForm.Load(this.localOptions);
				optionsForm.ShowDialog();
			}
		}
		
		/// <summary>
		/// Old errors are cleared before the work starts. Both tables are refilled only when the
		/// refresh succeeds, but OnRefreshed runs even after a failure or cancellation.
		/// </summary>
		public void Refresh()
		{
			if (Manager.ErrorProvider != null)
			{
				ServiceManager.ErrorList.RemoveErrors(Manager.ErrorProvider);
			}
			this.ExecuteAsync(() =>
			{
				this.CheckCompatibility();
				this.Manager.Refresh(this.cancellationTokenSource.Token);
			}, 
			t =>
			{
				this.FillDataTable(this.dtActionRequired, this.Manager.Model.ActionRequiredObjects);
				this.FillDataTable(this.dtNoActionRequired, this.Manager.Model.NoActionRequiredObjects);
			}, 
			t => 
			{
				this.view.OnRefreshed();
			});
		}

		public void SetCheckStateAll(bool check)
		{
			foreach (DataRow row in this.dtActionRequired.Rows)
			{
				row[ColChecked] = check;
			}
		}

		/// <summary>
		/// The save dialog and the export table run on the calling thread before any task starts.
		/// Cancelling the dialog throws OperationCanceledException straight to the caller.
		/// </summary>
		public void Export()
		{
			string fileName = GetFileName(manager.Model.Link.DatabaseName);
			DataTable dtExport = GetExportDataTable();
			this.ExecuteAsync(
				() =>
				{
					this.CheckTrial();
					this.Manager.ExportToCsv(fileName, dtExport, this.cancellationTokenSource.Token);
				});
		}

		/// <summary>
		/// Checked rows are marked Queued and all others None, and earlier errors are cleared,
		/// before the work starts. OnTaskProgress then moves each row through Running to Completed
		/// or Failed.
		/// </summary>
		public void Fix()
		{
			IList<IndexItem> itemsToFix = this.GetCheckedItems();
			if (Manager.ErrorProvider != null)
			{
				ServiceManager.ErrorList.RemoveErrors(Manager.ErrorProvider);
			}
			foreach (DataRow row in this.dtActionRequired.Rows)
			{
				// The cast lets Contains compare rows against the list as objects; IndexItem has
				// no equality override here, so the match is by reference.
				row[ColResult] = (((IEnumerable<object>)itemsToFix).Contains(row[ColIndexItemInstance]) ? OperationStatus.Queued : OperationStatus.None);
				row[ColException] = null;
			}

			ExecuteAsync(
				() =>
				{
					CheckTrial();
					Manager.Fix(itemsToFix, cancellationTokenSource.Token);
				},
				null,
				t =>
				{
					view.OnFixFinished();
				});
		}

		/// <summary>
		/// script is assigned on the worker thread and read by the success step, which runs only
		/// after the work completed; it is then opened through the provider-specific document
		/// service.
		/// </summary>
		public void ScriptToDocument()
		{
			IList<IndexItem> itemsToScript = this.GetCheckedItems();
			string script = string.Empty;
			this.ExecuteAsync(
				() =>
				{
					this.CheckTrial();
					script = this.Manager.GetScript(itemsToScript, this.cancellationTokenSource.Token);
				},
				t =>
				{
					ServiceManager.Container[Manager.Model.Link.Provider].Resolve<IOpenSqlDocumentProvider>()
						.OpenSqlDocument(script, manager.Model.Link.Connection, manager.Model.Link.DatabaseName);
				});
		}

		public void ScriptToBuffer()
		{
			IList<IndexItem> itemsToScript = this.GetCheckedItems();
			string script = string.Empty;
			this.ExecuteAsync(
				() =>
				{
					this.CheckTrial();
					script = this.Manager.GetScript(itemsToScript, this.cancellationTokenSource.Token);
				},
				t =>
				{
					MiscUtils.SetDataToClipboard(script, DataFormats.Text);
				});
		}
		
		#region Private methods

		/// <summary>
		/// Only signals the token; the running work stops only where it observes that token.
		/// </summary>
		public void Cancel()
		{
			if (this.IsBusy)
			{
				this.cancellationTokenSource.Cancel();
			}
		}

		public void ResetData()
		{
			this.dtActionRequired.Clear();
			this.dtNoActionRequired.Clear();
		}

		/// <summary>
		/// Order follows the rows of the action-required table. Checked is set to false for every
		/// filled row, so the cast does not meet DBNull for those rows.
		/// </summary>
		IList<IndexItem> GetCheckedItems()
		{
			List<IndexItem> result = new List<IndexItem>();
			foreach (DataRow row in this.dtActionRequired.Rows)
			{
				if ((bool)row[ColChecked])
				{
					result.Add((IndexItem)row[ColIndexItemInstance]);
				}
			}
			return result;
		}

		/// <summary>
		/// The task is created unstarted so every continuation is attached before it runs. Each
		/// continuation is posted to the synchronization context current at this call, so the
		/// method must be called from a thread that has one, normally the UI thread. A second call
		/// while busy throws.
		/// </summary>
		void ExecuteAsync(Action executeAction = null, Action<Task> successAction = null, Action<Task> finishAction = null)
		{
			if (IsBusy)
			{
				throw new InvalidOperationException("Is busy");
			}

			this.cancellationTokenSource = new CancellationTokenSource();

			// The task is created without a token, so an OperationCanceledException thrown by the
			// work, such as the one from CheckCompatibility, faults the task rather than
			// cancelling it.
			this.currentTask = new Task(executeAction ?? (() => {}));

			if (successAction != null)
			{
				// This step is tied to the token, so cancelling after the work has ended but
				// before this step runs skips it. The fault handler below is tied to the token in
				// the same way.
				this.currentTask.ContinueWith(successAction, cancellationTokenSource.Token,
				  TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
			}

			this.currentTask.ContinueWith( 
				t => 
				{
					this.HandleException(t.Exception);
				}, 
				cancellationTokenSource.Token,
				TaskContinuationOptions.OnlyOnFaulted, 
				TaskScheduler.FromCurrentSynchronizationContext()
			);

			if (finishAction != null)
			{
				// Has no token or condition, so it runs on success, failure and cancellation
				// alike.
				this.currentTask.ContinueWith(finishAction, TaskScheduler.FromCurrentSynchronizationContext());
			}

			// Captured so the cleanup disposes this run's source. The field is cleared only if no
			// later run has replaced it.
			CancellationTokenSource source = this.cancellationTokenSource;
			this.currentTask.ContinueWith(
				t =>
				{
					source.Dispose();
					if (this.cancellationTokenSource == source)
					{
						this.cancellationTokenSource = null;
					}
				}, 
				TaskScheduler.FromCurrentSynchronizationContext()
			);

			this.currentTask.Start();
		}

		/// <summary>
		/// An AggregateException is unwrapped recursively. Exceptions the error report service
		/// classes as message exceptions go to the error list, added on the UI thread when called
		/// from elsewhere; all others go to the shell's thread-safe handler.
		/// </summary>
		void HandleException(Exception exception)
		{
			AggregateException aggregated = exception as AggregateException;
			if (aggregated != null)
			{
				foreach (Exception innerException in aggregated.InnerExceptions)
				{
					HandleException(innerException);
				}
			}
			else
			{
				if (this.Manager.ErrorProvider != null && ServiceManager.GetService<IErrorReportService>().IsMessageException(this, exception))
				{
					if (ServiceManager.SyncInvoke.InvokeRequired)
					{
						ServiceManager.SyncInvoke.Invoke((Action)(() => this.Manager.ErrorProvider.AddError(ErrorCategory.Error, exception.Message, null, null)), null);
					}
					else
					{
						this.Manager.ErrorProvider.AddError(ErrorCategory.Error, exception.Message, null, null);
					}
				}
				else
				{
					ServiceManager.HandleExceptionThreadSafe(this, exception);
				}
			}
		}
#endregion

        /// <summary>
        /// Cuts digits instead of rounding: fragmentation keeps 2 decimals and size keeps 3. For
        /// example, 12.3456 becomes 1234.56, then 1234, then 12.34; one page, 0.0078125 MB, becomes
        /// 0.007. Values truncate toward zero, and any other column name throws.
        /// </summary>
        public double Truncate(double value, string columnName)
        {
            int decimals;

            switch (columnName)
            {
                case ColFragmentation:
                    decimals = 2;
                    break;
                case ColIndexSizeMb:
                    decimals = 3;
                    break;
                default:
                    throw new ArgumentException(
                        String.Format("Truncate value for column '{0}' is unsupported", columnName)
                        );
            };

            double power = Math.Pow(10, decimals);
            return Math.Truncate(value * power) / power;
        }

        /// <summary>
        /// Clears and refills the same table instance, so the view's binding stays valid. Reasons
        /// use the options held by the manager's model.
        /// </summary>
        void FillDataTable(DataTable targetTable, IEnumerable<IndexItem> items)
        {
			targetTable.Clear();
			foreach (IndexItem item in items)
			{
				DataRow row = targetTable.NewRow();
				if (targetTable.Columns.Contains(ColChecked))
				{
					row[ColChecked] = false;
				}
				row[ColActionType] = item.ActionType;
				row[ColIndexName] = item.Name;
				// This call needs nameConverter to be set by Initialize.
				row[ColParentName] = nameConverter.Build(item.SchemaName, item.ParentName);
				row[ColIndexType] = item.Description;
				row[ColParentType] = item.ParentType;
				row[ColIndexSizePages] = item.PageCount;
				row[ColIndexSizeMb] = Truncate(item.SizeMb, ColIndexSizeMb);
				row[ColFragmentation] = Truncate(item.Fragmentation, ColFragmentation);
				row[ColPartitionNumber] = item.PartitionNumber;
				row[ColPartitionRowCount] = item.RowCount;
				row[ColReason] = IndexManager.GetReason(item, Manager.Model.Options);
				if (targetTable.Columns.Contains(ColResult))
				{
					row[ColResult] = OperationStatus.None;
				}
				if (targetTable.Columns.Contains(ColIndexItemInstance))
				{
					row[ColIndexItemInstance] = item;
				}
				targetTable.Rows.Add(row);
			}
		}

		/// <summary>
		/// Builds the columns once and hands both tables to the view. Later refreshes only clear
		/// and refill their rows.
		/// </summary>
		void InitializeDataTables()
		{
			this.dtActionRequired.Columns.Add(new DataColumn(ColChecked, typeof(bool)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColActionType, typeof(IndexActionType)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColIndexName, typeof(string)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColParentName, typeof(string)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColIndexType, typeof(string)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColParentType, typeof(string)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColIndexSizePages, typeof(long)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColIndexSizeMb, typeof(double)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColFragmentation, typeof(double)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColPartitionNumber, typeof(int)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColPartitionRowCount, typeof(long)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColReason, typeof(string)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColResult, typeof(OperationStatus)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColIndexItemInstance, typeof(IndexItem)));
			this.dtActionRequired.Columns.Add(new DataColumn(ColException, typeof(Exception)));

			this.dtNoActionRequired.Columns.Add(new DataColumn(ColActionType, typeof(IndexActionType)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColIndexName, typeof(string)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColParentName, typeof(string)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColIndexType, typeof(string)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColParentType, typeof(string)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColIndexSizePages, typeof(long)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColIndexSizeMb, typeof(double)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColFragmentation, typeof(double)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColPartitionNumber, typeof(int)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColPartitionRowCount, typeof(long)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColReason, typeof(string)));
			this.dtNoActionRequired.Columns.Add(new DataColumn(ColIndexItemInstance, typeof(IndexItem)));

			this.view.SetDataTables(this.dtActionRequired, this.dtNoActionRequired);
			this.view.SetColumnNames(this.columnNamesMap);
		}

		/// <summary>
		/// Rows come from the model's action-required list, not from the grid, so check state and
		/// Result are not exported. ActionType is written as text.
		/// </summary>
		DataTable GetExportDataTable()
		{
			DataTable dtExport = new DataTable("dtExport");

			dtExport.Columns.Add(new DataColumn(ColActionType, typeof(string)));
			dtExport.Columns.Add(new DataColumn(ColIndexName, typeof(string)));
			dtExport.Columns.Add(new DataColumn(ColParentName, typeof(string)));
			dtExport.Columns.Add(new DataColumn(ColIndexType, typeof(string)));
			dtExport.Columns.Add(new DataColumn(ColIndexSizePages, typeof(long)));
			dtExport.Columns.Add(new DataColumn(ColIndexSizeMb, typeof(double)));
			dtExport.Columns.Add(new DataColumn(ColFragmentation, typeof(double)));
			dtExport.Columns.Add(new DataColumn(ColPartitionNumber, typeof(int)));
			dtExport.Columns.Add(new DataColumn(ColPartitionRowCount, typeof(long)));
			dtExport.Columns.Add(new DataColumn(ColReason, typeof(string)));

			foreach (IndexItem item in manager.Model.ActionRequiredObjects)
			{
				DataRow row = dtExport.NewRow();
				row[ColActionType] = item.ActionType.ToString();
				row[ColIndexName] = item.Name;
				row[ColParentName] = nameConverter.Build(item.SchemaName, item.ParentName);
				row[ColIndexType] = item.Description;
				row[ColIndexSizePages] = item.PageCount;
				row[ColIndexSizeMb] = Truncate(item.SizeMb, ColIndexSizeMb);
				row[ColFragmentation] = Truncate(item.Fragmentation, ColFragmentation);
				row[ColPartitionNumber] = item.PartitionNumber;
				row[ColPartitionRowCount] = item.RowCount;
				row[ColReason] = IndexManager.GetReason(item, Manager.Model.Options);
				dtExport.Rows.Add(row);
			}
			// Renaming runs after filling, because the rows above address columns by their
			// internal names; every column here must have an entry in columnNamesMap.
			foreach (DataColumn column in dtExport.Columns)
			{
				column.ColumnName = columnNamesMap[column.ColumnName];
			}

			return dtExport;
		}

		string GetFileName(string databaseName)
		{
			string directory = RegUtils.GetDocumentDirectoryFromRegistry();
			// The default name is the database name plus a timestamp in yyyyMMdd HHmm form with
			// invariant digits, made valid as a file name and given a .csv extension.
			string defaultFileName = string.Format("{0} {1}", databaseName,
				DateTime.Now.ToString("yyyyMMdd' 'HHmm", System.Globalization.CultureInfo.InvariantCulture));
			defaultFileName = FileUtils.ValidateDocumentName(defaultFileName) + ".csv";

			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.InitialDirectory = directory;
				dlg.FileName = defaultFileName;
				dlg.Filter = GlossaryRes.CsvFileFilter;
				dlg.FilterIndex = 0;
				dlg.OverwritePrompt = true;
				
				if (dlg.ShowDialog(this.view) == DialogResult.OK)
				{
					return dlg.FileName;
				}
				else
				{
					// Closing the dialog without OK aborts the export by throwing
					// OperationCanceledException.
					throw new OperationCanceledException();
				}
			}
		}

		/// <summary>
		/// Runs inside the background task. It opens the connection if needed, then checks the
		/// server for the SupportsIndexManager property.
		/// </summary>
		void CheckCompatibility()
		{
			if (!this.manager.Model.Link.Connection.IsOpen)
			{
				this.manager.Model.Link.Connection.Open();
			}

			if (!((IPropertyProvider)this.manager.Model.Link.Connection.ServerInformation).IsPropertySupported("SupportsIndexManager"))
			{
				// The warning is shown on the UI thread; the throw that follows stops the refresh
				// before the manager runs.
				if (ServiceManager.SyncInvoke.InvokeRequired)
				{
					ServiceManager.SyncInvoke.Invoke(
						(Action)(() => ServiceManager.Messages.ShowWarning(ServiceManager.Windows.DialogOwner, SqlIndexManagerSR.UnsupportedServer)), null);
				} 
				else
				{
					ServiceManager.Messages.ShowWarning(ServiceManager.Windows.DialogOwner, SqlIndexManagerSR.UnsupportedServer);
				}
				throw new OperationCanceledException();
			}
		}

        void CheckTrial()
        {
            // Validation runs only when the product info implements ILaysenseInfo; otherwise the
            // check is skipped.
            ILaysenseInfo info = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
            if (info != null)
            {
                info.ValidateLaysense(10);
            }
        }

        /// <summary>
        /// May be called on a worker thread. The row is found by reference to taskInfo.IndexItem,
        /// only the first match is updated, and a notification with no matching row changes
        /// nothing.
        /// </summary>
        public void OnTaskProgress(TaskInfo taskInfo)
        {
            for (int i = 0; i < this.dtActionRequired.Rows.Count; i++)
            {
                DataRow row = this.dtActionRequired.Rows[i];
                if (row[ColIndexItemInstance] == taskInfo.IndexItem)
                {
                    OperationStatus? status = null;
                    switch (taskInfo.TaskState)
                    {
                        case TaskState.Completed:
                            status = OperationStatus.Completed;
                            break;
                        case TaskState.Failed:
                            status = OperationStatus.Failed;
                            break;
                        case TaskState.Started:
                            status = OperationStatus.Running;
                            break;
                        default:
                            throw new NotImplementedException(taskInfo.TaskState.ToString());
                    }

                    // The row update is posted to the UI thread without waiting. row, i and status
                    // are captured locals, so they keep this notification's values.
                    ServiceManager.SyncInvoke.BeginInvoke((MethodInvoker)(() =>
                        {
                            row[ColResult] = status.Value;
							if (status.Value == OperationStatus.Failed)
							{
								row[ColException] = taskInfo.Error;
								if (this.Manager.ErrorProvider != null 
									&& ServiceManager.GetService<IErrorReportService>().IsMessageException(this, taskInfo.Error))
								{
									this.Manager.ErrorProvider.AddError(ErrorCategory.Error, taskInfo.Error.Message, null, taskInfo.IndexItem);
								}
							}
                            // The view is told about a finished item only on Completed, not on
                            // Failed.
                            if (taskInfo.TaskState == TaskState.Completed)
                            {
                                this.view.OnIndexItemCompleted(i);
                            }
                        }), null);

                    break;
                }
            }
        } 
	}
}
