/*
 * Runs a compare-then-synchronize sequence toward the database and reports it as a GetLatest
 * action. BuildTasks creates four ComparisonInfo step records, stores them in fields and registers
 * them in order. Execute then passes each record to its matching step: compare, filter the result,
 * synchronize, refresh the database repository, and finally run the injected
 * SchemaCompareOperation. Execute reads the fields that BuildTasks sets, so BuildTasks must run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Devart.SytaTor.Compare;
using AlgorithmKinds;
using CancellableOperations;
using CompareSync;
using ComparisonInfos;
using ComparisonItems;
using DataSourceTypes;
using ObjectBatchJobs;
using OperationKinds;
using SourceControl.Comparison;
using SourceControl.LinkModels;
using SourceControlTasks;
using Tasks.Execution;
using VersionControl.Operations;
using VersionControl.Session;

namespace App.Comparison
{
	internal class DatabaseCompareTask : TaskRunner
	{
		/// <summary>
		/// Injected operation that runs as the last step of Execute, paired with the UpdateDf step
		/// record.
		/// </summary>
		private SchemaCompareOperation _updateRepositoryCommand;
		private ComparisonInfo _onGetLatestSuccess;
		private ComparisonInfo _onSynchronizeSuccess;
		private ComparisonInfo _onRefreshRepositorySuccess;
		private ComparisonInfo _onRefreshDfSuccess;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DatabaseCompareTask(
			LinkModel cProvider,
			VersionControlSession sccCommand,
			SchemaCompareOperation command)
			: base(cProvider, sccCommand)
		{
			_updateRepositoryCommand = command;
		}

		/// <summary>
		/// Reports GetLatest even though the run also synchronizes and refreshes.
		/// </summary>
		protected override SourceControlAction Kind
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return SourceControlAction.GetLatest; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void BuildTasks(List<ISourceControlTask> tasks)
		{
			// Each record is bound to CurrentItem at build time, and the list order matches the
			// order in which Execute runs the steps.
			_onGetLatestSuccess =
				new ComparisonInfo(
					SourceControlOperation.Compare,
					SourceObjectKind.SourceFolder, SourceObjectKind.Database, CurrentItem);
			_onSynchronizeSuccess =
				new ComparisonInfo(
					SourceControlOperation.Synchronize,
					SourceObjectKind.SourceFolder, SourceObjectKind.Database, CurrentItem);
			_onRefreshRepositorySuccess =
				new ComparisonInfo(
					SourceControlOperation.RefreshRepository,
					SourceObjectKind.Database, SourceObjectKind.None, CurrentItem);
			_onRefreshDfSuccess =
				new ComparisonInfo(
					SourceControlAction.UpdateDf,
					SourceObjectKind.DatabaseFolder, SourceObjectKind.None, CurrentItem);

			tasks.Add(_onGetLatestSuccess);
			tasks.Add(_onSynchronizeSuccess);
			tasks.Add(_onRefreshRepositorySuccess);
			tasks.Add(_onRefreshDfSuccess);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Execute(CancellableOperation actionParams)
		{
			IComparisonResult compare =
				OperationRunner.Compare(
					Model.CheckedObjects,
					Model.SourceObjects,
					Model.OperationHost,
					actionParams.GetCancellationToken(), _onGetLatestSuccess);

			// The explicit cast throws InvalidCastException unless actionParams is an
			// ObjectBatchJob. When the job supplies no objects (null), the context's target items
			// are used instead.
			IEnumerable<ComparisonItem> filteringMap =
				((ObjectBatchJob)actionParams).GetObjects() ?? Context.GetTargetItems();
			// Filtering happens before Synchronize, so only the selected items are applied to the
			// database.
			ComparisonHelpers.FilterComparisonResult(compare, filteringMap);

			OperationRunner.Synchronize(
				compare, SourceObjectKind.Database,
				Model.OperationHost,
				actionParams.GetCancellationToken(),
				_onSynchronizeSuccess);

			OperationRunner.RefreshRepository(
				SourceObjectKind.Database,
				Model.OperationHost,
				actionParams.GetCancellationToken(),
				_onRefreshRepositorySuccess);

			_updateRepositoryCommand.Run(actionParams, _onRefreshDfSuccess);
		}
	}
}
