/*
 * Compares the database side with the source folder and sorts the differences into the shared
 * context lists. ExecuteCore builds a Database-to-SourceFolder step record and runs the compare
 * over the source and checked object sets. It then hands the result to ReadResult and disposes it
 * afterwards.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using ComparisonInfos;
using ComparisonItems;
using DataSourceTypes;
using OperationKinds;
using SourceControl.LinkModels;
using TaskCore;
using VersionControl.Operations;
using VersionControl.Session;

namespace App.Comparison.Reading
{
	internal class ComparisonReaderTask : ExecutableTask
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ComparisonReaderTask(
			LinkModel cProvider,
			VersionControlSession sccCommand)
			: base(cProvider, sccCommand)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ExecuteCore(CancellationToken cancellationToken)
		{
			ComparisonInfo commandActionComparer =
				new ComparisonInfo(
					SourceControlOperation.Compare, SourceObjectKind.Database, SourceObjectKind.SourceFolder, CurrentItem);

			IComparisonResult comparisonResultDbSf =
				OperationRunner.Compare(
					Model.SourceObjects, Model.CheckedObjects, Model.OperationHost, cancellationToken, commandActionComparer);

			ReadResult(comparisonResultDbSf);
			comparisonResultDbSf.TryDispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadResult(IComparisonResult comparisonResultDbSf)
		{
			foreach (IComparisonObject comparisonObject
				in comparisonResultDbSf.ComparisonObjects)
			{
				// Different, data-different and source-only objects go to the source items.
				// Source, target, updated and target-only objects go to the result items. Any
				// other state is skipped.
				switch (comparisonObject.State)
				{
					case ComparisonState.DataDifferent:
					case ComparisonState.Different:
					case ComparisonState.SourceOnly:
						{
							// Each object is wrapped in a new ComparisonItem and appended. The
							// lists are never cleared here, so entries from earlier runs stay
							// unless a caller clears them.
							Context.GetSourceItems().Add(new ComparisonItem(comparisonObject));
							break;
						}
					case ComparisonState.Source:
					case ComparisonState.Target:
					case ComparisonState.Updated:
					case ComparisonState.TargetOnly:
						{
							Context.GetResultItems().Add(new ComparisonItem(comparisonObject));
							break;
						}
				}
			}
		}
	}
}
