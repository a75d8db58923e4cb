/*
 * Refreshes both sides as a Refresh action and then rebuilds the comparison lists. Execute clears
 * the context lists and runs the database repository refresh in parallel with a source-folder
 * checkout followed by that folder's refresh. After waiting for both, it acquires a
 * ComparisonReaderTask from the operation host to fill the lists again. The step records are
 * stored in fields that Execute's branches read, so BuildTasks must run first.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using AlgorithmKinds;
using App.Comparison.Reading;
using CancellableOperations;
using ComparisonInfos;
using DataSourceTypes;
using OperationKinds;
using SourceControl.LinkModels;
using SourceControlTasks;
using Tasks.Execution;
using VersionControl.Operations;
using VersionControl.Session;

namespace App.Repository
{
	internal class RepositoryRefreshTask : TaskRunner
	{
		private ComparisonInfo _onRefreshRepositorySuccess;
		private ComparisonInfo _onRefreshDfSuccess;
		private ComparisonInfo _onRefreshSourceFolderSuccess;
		private ComparisonInfo _onCompareTaskSuccess;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RepositoryRefreshTask(
			LinkModel cProvider,
			VersionControlSession sccCommand)
			: base(cProvider, sccCommand)
		{
		}

		protected override SourceControlAction Kind
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return SourceControlAction.Refresh; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void BuildTasks(List<ISourceControlTask> tasks)
		{
			_onRefreshRepositorySuccess =
				new ComparisonInfo(
					SourceControlOperation.RefreshRepository,
					SourceObjectKind.Database, SourceObjectKind.None, CurrentItem);
			_onRefreshSourceFolderSuccess =
				new ComparisonInfo(
					SourceControlOperation.Checkout,
					SourceObjectKind.SourceFolder, SourceObjectKind.None, CurrentItem);
			_onRefreshDfSuccess =
				new ComparisonInfo(
					SourceControlOperation.RefreshRepository,
					SourceObjectKind.SourceFolder, SourceObjectKind.None, CurrentItem);
			_onCompareTaskSuccess =
				new ComparisonInfo(
					SourceControlOperation.OneWayCompare,
					SourceObjectKind.None, SourceObjectKind.None, CurrentItem);

			// List order differs from run order. The database refresh and the source-folder branch
			// run at the same time, so their steps may finish in either order.
			tasks.Add(_onRefreshSourceFolderSuccess);
			tasks.Add(_onRefreshDfSuccess);
			tasks.Add(_onRefreshRepositorySuccess);
			tasks.Add(_onCompareTaskSuccess);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Execute(CancellableOperation actionParams)
		{
			// Cleared so that the reader running at the end does not append to items left over
			// from an earlier refresh.
			Context.GetSourceItems().Clear();
			Context.GetTargetItems().Clear();
			Context.GetResultItems().Clear();

			Task taskRepository =
				new Task(() =>
				{
					OperationRunner.RefreshRepository(
						SourceObjectKind.Database, Model.OperationHost,
						actionParams.GetCancellationToken(), _onRefreshRepositorySuccess);
				}, actionParams.GetCancellationToken());
			Task taskSourceFolder =
				new Task(() =>
					{
						// Checkout must finish before the source folder is refreshed, so both run
						// in sequence inside one task.
						OperationRunner.CheckOut(
							Model.OperationHost,
							actionParams.GetCancellationToken(), _onRefreshSourceFolderSuccess);
						OperationRunner.RefreshRepository(
							SourceObjectKind.SourceFolder, Model.OperationHost,
							actionParams.GetCancellationToken(), _onRefreshDfSuccess);
					}, actionParams.GetCancellationToken());

			CancellationToken cancellationToken = actionParams.GetCancellationToken();
			cancellationToken.ThrowIfCancellationRequested();
			taskRepository.Start();
			taskSourceFolder.Start();
			// WaitAll rethrows a failure or cancellation from either task as an
			// AggregateException, which skips the compare.
			Task.WaitAll(taskRepository, taskSourceFolder);
			// Checked again so that a cancellation requested during the refreshes stops the run
			// before the compare starts.
			actionParams.GetCancellationToken().ThrowIfCancellationRequested();

			CompareSccAction(_onCompareTaskSuccess, actionParams.GetCancellationToken());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CompareSccAction(
			ComparisonInfo onSuccess, CancellationToken cancellationToken)
		{
			// The cast throws if the host returns another type for OneWayCompare. The finally
			// block releases the acquired task whether Execute succeeds or throws.
			ComparisonReaderTask compareSccAction =
				(ComparisonReaderTask)Model.OperationHost.Acquire
					(SourceControlOperation.OneWayCompare);
			try
			{
				compareSccAction.Execute(cancellationToken, onSuccess);
			}
			finally
			{
				Model.OperationHost.Release(compareSccAction);
			}
		}
	}
}
