/*
 * Applies a list of index changes to a database, one item at a time, over one connection that is
 * locked for the whole run. Each item gets a generated script, which is executed. Each item is
 * reported twice through OnProgress: first as Started, then as Completed or Failed. Cancellation
 * is checked before each item.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Devart.SytaTor.Data;
using Devart.SytaTor.IndexManager.Target;
using Devart.SytaTor.Utils;
using Devart.Shell;

namespace Devart.SytaTor.IndexManager {
	internal class IndexManagerUpdateDatabaseTask : IndexManagerBaseTask {
		public IndexManagerUpdateDatabaseTask(IndexManagerProperties properties, IList<IndexItem> indexItems)
			: base(properties) {
			this.IndexItems = indexItems;
		}

		private IList<IndexItem> IndexItems { get; set; }

		protected override void ExecuteInternal(CancellationToken cancellationToken) {
			IDbCommandExtension dbCommand = null;
			try {
				this.Properties.Model.Link.Connection.Open();
				cancellationToken.ThrowIfCancellationRequested();
				dbCommand = this.Properties.Model.Link.Connection.CreateCommand(string.Empty);
				// The command runs on the locked connection, so every script uses the same session
				// that is switched to the target database.
				dbCommand.Connection = this.Properties.Model.Link.Connection.LockIDbConnection();
				dbCommand.Connection.ChangeDatabase(this.Properties.Model.Link.DatabaseName);

				cancellationToken.ThrowIfCancellationRequested();

				foreach(IndexItem item in this.IndexItems) {
					cancellationToken.ThrowIfCancellationRequested();

					TaskInfo taskInfo = null;
					taskInfo = new TaskInfo();
					taskInfo.TaskType = TaskType.UpdateDatabase;
					taskInfo.IndexItem = item;
					taskInfo.TaskState = TaskState.Started;
					this.OnProgress(taskInfo);

					string script = SqlIndexScriptGenerator.Generate(item, this.Properties.Model.Link.Connection.ServerInformation,
						this.Properties.Container.Resolve<ISchemaObjectNameConverter>(), this.Properties.Model.Options, false, true);
					try {
						try {
							QueryHelper.ExecuteNonQuery(dbCommand, script);
							taskInfo.TaskState = TaskState.Completed;
						}
						catch(Exception ex) {
							taskInfo.TaskState = TaskState.Failed;
							taskInfo.Error = ex;
							// Message exceptions are recorded on the item and the loop moves on;
							// any other exception ends the run.
							if(!ServiceManager.GetService<IErrorReportService>().IsMessageException(this, ex))
								throw;
						}
					}
					finally {
						// This runs even when the exception is rethrown, so listeners still get a
						// final state.
						this.OnProgress(taskInfo);
					}
				}
			}
			finally {
				// The lock may not exist if Open or CreateCommand threw.
				if(dbCommand != null && dbCommand.Connection != null) {
					this.Properties.Model.Link.Connection.UnlockIDbConnection(dbCommand.Connection);
				}
			}
		}

	}
}
