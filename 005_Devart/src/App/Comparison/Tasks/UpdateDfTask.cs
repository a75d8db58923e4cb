/*
 * Extends the commit sequence with one extra UpdateDf step. BuildTasks registers the inherited
 * steps first and then its own record. Execute runs the inherited commit before the injected
 * SchemaCompareOperation, so the extra step comes last in both list order and run order.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AlgorithmKinds;
using CancellableOperations;
using CommitTasks;
using CompareSync;
using ComparisonInfos;
using DataSourceTypes;
using SourceControl.LinkModels;
using SourceControlTasks;
using VersionControl.Session;

namespace App.Comparison.Tasks
{
	internal class UpdateDfTask : CommitTask
	{
		private ComparisonInfo _onRefreshDfSuccess;
		private SchemaCompareOperation _commitCommand;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UpdateDfTask(
			LinkModel cProvider,
			VersionControlSession sccCommand,
			SchemaCompareOperation command)
			: base(cProvider, sccCommand)
		{
			_commitCommand = command;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void BuildTasks(List<ISourceControlTask> tasks)
		{
			base.BuildTasks(tasks);

			// Both object kinds are None, unlike the DatabaseFolder source that
			// DatabaseCompareTask uses for the same action.
			_onRefreshDfSuccess =
				new ComparisonInfo(
					SourceControlAction.UpdateDf,
					SourceObjectKind.None, SourceObjectKind.None, CurrentItem);
			tasks.Add(_onRefreshDfSuccess);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Execute(CancellableOperation actionParams)
		{
			base.Execute(actionParams);
			_commitCommand.Run(actionParams, _onRefreshDfSuccess);
		}
	}
}
