/*
 * Runs index maintenance operations for one model and reports each operation's lifecycle. Each
 * public operation builds a task object over the shared IndexManagerProperties and calls its
 * Execute. That call is wrapped in a Started notification, then Completed or Failed, sent to the
 * ProgressListener. A failure is rethrown after it has been reported. Every task is given the same
 * properties object, which holds the model, error provider and listener. GetReason turns an item's
 * action type and the option thresholds into the reason text that is shown and exported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading;
using Devart.SytaTor.SqlServer;
using Devart.Shell;

namespace Devart.SytaTor.IndexManager
{
	/// <summary>
	/// Each operation takes a CancellationToken and hands it unchanged to the task doing the work.
	/// </summary>
	interface IIndexManager
	{
		IProgressListener ProgressListener { get; set; }
		void Refresh(CancellationToken token);
		void Fix(IList<IndexItem> indexItems, CancellationToken token);
		void ExportToCsv(string fileName, DataTable dtExport, CancellationToken token);
		string GetScript(IList<IndexItem> indexItems, CancellationToken token);		
	}

	class IndexManager : IIndexManager
	{
		#region Fields
		/// <summary>
		/// The single store for model, error provider and listener; the properties below only
		/// forward to it, so every task created here sees values set through them.
		/// </summary>
		private IndexManagerProperties properties;
		#endregion

		#region SqlIndexManager members
		public IndexManager(IIocContainer container, IndexManagerModel model)
		{
			this.properties = new IndexManagerProperties(container, model);
		}

		public IndexManagerModel Model 
		{ 
			get { return properties.Model; } 
		}

		public IErrorProvider ErrorProvider 
		{
			get { return properties.ErrorProvider; } 
			set { properties.ErrorProvider = value; } 
		}

		public IProgressListener ProgressListener
		{
			get { return properties.ProgressListener; }
			set { properties.ProgressListener = value; }
		}

		/// <summary>
		/// Database and parent object names come from the model's link, so the link must be set
		/// before calling.
		/// </summary>
		public void Refresh(CancellationToken token)
		{
			IndexManagerRefreshTask task = new IndexManagerRefreshTask(this.properties);
			task.DatabaseName = this.Model.Link.DatabaseName;
			task.ParentObjectName = this.Model.Link.ParentFullName;
			TaskInfo taskInfo = new TaskInfo();
			taskInfo.TaskType = TaskType.Refresh;
			this.OnStart(taskInfo);
			// A failure is reported as Failed with its exception and then rethrown, so both the
			// listener and the caller see it. Completed is sent only when Execute returns
			// normally.
			try
			{
				task.Execute(token);
			}
			catch (Exception ex)
			{
				this.OnFailed(taskInfo, ex);
				throw;
			}
			this.OnCompleted(taskInfo);
		}

		public void Fix(IList<IndexItem> indexItems, CancellationToken token)
		{
			IndexManagerUpdateDatabaseTask task = new IndexManagerUpdateDatabaseTask(this.properties, indexItems);
			TaskInfo taskInfo = new TaskInfo();
			taskInfo.TaskType = TaskType.UpdateDatabase;
			this.OnStart(taskInfo);
			try
			{
				task.Execute(token);
			}
			catch (Exception ex)
			{
				this.OnFailed(taskInfo, ex);
				throw;
			}
			this.OnCompleted(taskInfo);
		}

		/// <summary>
		/// The script is read from the task only after Execute returns; on failure the exception
		/// propagates and no script is returned.
		/// </summary>
		public string GetScript(IList<IndexItem> indexItems, CancellationToken token)
		{
			IndexManagerGetScriptTask task = new IndexManagerGetScriptTask(this.properties, indexItems);
			TaskInfo taskInfo = new TaskInfo();
			taskInfo.TaskType = TaskType.GetScript;
			this.OnStart(taskInfo);
			try
			{
				task.Execute(token);
			}
			catch (Exception ex)
			{
				this.OnFailed(taskInfo, ex);
				throw;
			}
			this.OnCompleted(taskInfo);
			return task.Script;
		}

		public void ExportToCsv(string fileName, DataTable dtExport, CancellationToken token)
		{
			IndexManagerExportToCsvTask task = new IndexManagerExportToCsvTask(this.properties, fileName, dtExport);
			TaskInfo taskInfo = new TaskInfo();
			taskInfo.TaskType = TaskType.ExportToCsv;
			this.OnStart(taskInfo);
			try
			{
				task.Execute(token);
			}
			catch (Exception ex)
			{
				this.OnFailed(taskInfo, ex);
				throw;
			}
			this.OnCompleted(taskInfo);
		}
		#endregion

		#region Private methods
		/// <summary>
		/// These three helpers set the state on the same TaskInfo instance before each
		/// notification, so a listener that keeps the object sees its state change.
		/// </summary>
		private void OnStart(TaskInfo taskInfo)
		{
			taskInfo.TaskState = TaskState.Started;
			this.OnProgress(taskInfo);
		}

		private void OnFailed(TaskInfo taskInfo, Exception e)
		{
			taskInfo.TaskState = TaskState.Failed;
			taskInfo.Error = e;
			this.OnProgress(taskInfo);
		}

		private void OnCompleted(TaskInfo taskInfo)
		{
			taskInfo.TaskState = TaskState.Completed;
			this.OnProgress(taskInfo);
		}

		/// <summary>
		/// A null listener is allowed; notifications are then dropped.
		/// </summary>
		private void OnProgress(TaskInfo taskInfo)
		{
			if (this.ProgressListener != null)
			{
				this.ProgressListener.OnTaskProgress(taskInfo);
			}
		}
		#endregion
		
		#region Import/Export

		/// <summary>
		/// Rebuild and Reorganize each cite their own threshold with "&gt;=". None cites either the
		/// reorganize threshold with "&lt;" or, when the index is small, the minimum size.
		/// </summary>
		internal static string GetReason(IndexItem item, IndexManagerOptions options)
		{
			var culture = CultureInfo.CurrentCulture;
			switch (item.ActionType)
			{
				case IndexActionType.Rebuild:
					return string.Format(culture, SqlIndexManagerSR.ReasonFragmantation, ">=", options.RebuildThreshold);
				case IndexActionType.Reorganize:
					return string.Format(culture, SqlIndexManagerSR.ReasonFragmantation, ">=", options.ReorganizeThreshold);
				case IndexActionType.None:
					// Worked case with MinimumIndexSize 1000: an item of 400 pages gets the
					// page-count reason with "<" and 1000. An item of 5000 pages gets the
					// fragmentation reason with "<" and the reorganize threshold.
					if (item.PageCount >= options.MinimumIndexSize)
					{
						return string.Format(culture, SqlIndexManagerSR.ReasonFragmantation, "<", options.ReorganizeThreshold);
					}
					else
					{
						return string.Format(culture, SqlIndexManagerSR.ReasonPagesCount, "<", options.MinimumIndexSize);
					}
				// Any action type not listed above throws NotImplementedException naming the
				// value.
				default:
					throw new NotImplementedException(item.ActionType.ToString());
			}
		}
		#endregion
	}
}
