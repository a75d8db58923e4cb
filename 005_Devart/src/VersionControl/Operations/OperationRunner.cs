/*
 * Runs each source-control step, such as comparing, synchronizing, refreshing, checking in,
 * reverting, checking out and building dependencies, through one pattern. The step's task object
 * is acquired from an InstancePool by its SourceControlOperation key and cast to its concrete
 * type. The task is configured, then executed with the caller's cancellation token and progress
 * sink, then released in a finally block. Comparison results and revision item lists returned here
 * have the same types that other methods in this class take as input.
 */
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.VersionControl;
using Devart.Shell.Common;
using Devart.Shell.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using App.CheckIn;
using DataSourceTypes;
using DependencyComparison;
using InstancePools;
using ComparisonItems;
using OperationKinds;
using App.LoadObjects;
using SchemaComparison;
using SchemaSynchronization;
using SourceControl.Operations;
using SourceControlTasks;
using App.Revert;
using App.Uninitialized;
using App.SchemaSync;

namespace VersionControl.Operations
{
	internal static class OperationRunner
	{
		internal static IComparisonResult Compare(IList<IDbObject> source, IList<IDbObject> target, InstancePool dialog, CancellationToken cancellationToken, ISourceControlTask progress)
		{
			// The key decides which pooled object comes back. The cast expects the pool to map
			// Compare to a SchemaComparisonTask; any other type throws InvalidCastException before
			// the try block is entered.
			SchemaComparisonTask compareTask = (SchemaComparisonTask)dialog.Acquire(SourceControlOperation.Compare);
			try
			{
				// Both object sets are configured before Execute runs; the task has no other input
				// for what to compare.
				compareTask.SetSourceObjects(source);
				compareTask.SetTargetObjects(target);
				compareTask.Execute(cancellationToken, progress);
				// The return value is evaluated before the finally block runs, so the caller
				// receives the result reference the task held just before release.
				return compareTask.ComparisonResult;
			}
			finally
			{
				// Release runs after success, cancellation or an exception, so the pool gets the
				// task back on every path that reached the try block.
				dialog.Release(compareTask);
			}
		}

		internal static IList<IRevisionItem> Synchronize(IComparisonResult comparisonResult, SourceObjectKind direction, InstancePool dialog, CancellationToken cancellationToken, ISourceControlTask progress)
		{
			SchemaSynchronizationTask synchronizeTask = (SchemaSynchronizationTask)dialog.Acquire(SourceControlOperation.Synchronize);
			synchronizeTask.ComparisonResult = comparisonResult;
			try
			{
				synchronizeTask.SetComparisonSource(direction);
				synchronizeTask.Execute(cancellationToken, progress);
				// Revision items are returned only when synchronizing toward the source folder.
				// Every other direction falls through to return null, so callers must handle a
				// null list.
				if (direction == SourceObjectKind.SourceFolder)
				{
					return synchronizeTask.GetRevisionItems();
				}
			}
			finally
			{
				dialog.Release(synchronizeTask);
			}
			return null;
		}

		internal static void RefreshRepository(SourceObjectKind direction, InstancePool dialog, CancellationToken cancellationToken, ISourceControlTask progress)
		{
			LoadObjectsTask refreshRepositoryTask = (LoadObjectsTask)dialog.Acquire(SourceControlOperation.RefreshRepository);
			try
			{
				// Sets which side is reloaded before the task runs.
				refreshRepositoryTask.LoadScope(direction);
				refreshRepositoryTask.Execute(cancellationToken, progress);
			}
			finally
			{
				dialog.Release(refreshRepositoryTask);
			}
		}

		internal static void CheckIn(IList<IRevisionItem> revisionItems, string commitMessage, InstancePool dialog, CancellationToken cancellationToken, ISourceControlTask progress)
		{
			CheckInTask checkinTask = (CheckInTask)dialog.Acquire(SourceControlOperation.Checkin);
			try
			{
				// The items to commit and the commit message are both set before Execute;
				// exceptions from the check-in propagate to the caller after release.
				checkinTask.Revisions(revisionItems);
				checkinTask.Comment(commitMessage);
				checkinTask.Execute(cancellationToken, progress);
			}
			finally
			{
				dialog.Release(checkinTask);
			}
		}

		internal static void Revert(IList<IRevisionItem> revisionItems, InstancePool dialog, CancellationToken cancellationToken, ISourceControlTask progress)
		{
			RevertTask revertTask = (RevertTask)dialog.Acquire(SourceControlOperation.Revert);
			try
			{
				// The inner catch also catches OperationCanceledException. Any failure,
				// cancellation included, is only written through Tracer and swallowed, so Revert
				// returns normally and the caller cannot tell that it failed; the outer finally
				// still releases the task.
				try
				{
					revertTask.RevisionItems(revisionItems);
					revertTask.Execute(cancellationToken, progress);
				}
				catch (Exception exception)
				{
					Tracer.WriteException(exception);
				}
			}
			finally
			{
				dialog.Release(revertTask);
			}
		}

		internal static void RunPlaceholder(InstancePool dialog, CancellationToken cancellationToken, ISourceControlTask progress)
		{
			// Executes the task registered under Dummy without configuring it; like Revert, any
			// exception is traced and not rethrown.
			EmptyTask dummyTask = (EmptyTask)dialog.Acquire(SourceControlOperation.Dummy);
			try
			{
				try
				{
					dummyTask.Execute(cancellationToken, progress);
				}
				catch (Exception exception)
				{
					Tracer.WriteException(exception);
				}
			}
			finally
			{
				dialog.Release(dummyTask);
			}
		}

		internal static void CheckOut(InstancePool dialog, CancellationToken cancellationToken, ISourceControlTask progress)
		{
			CheckOutOperation checkoutTask = (CheckOutOperation)dialog.Acquire(SourceControlOperation.Checkout);
			try
			{
				// No setup is needed before Execute. Unlike Revert, exceptions reach the caller
				// once the task has been released.
				checkoutTask.Execute(cancellationToken, progress);
			}
			finally
			{
				dialog.Release(checkoutTask);
			}
		}

		internal static void BuildDependencies(SourceObjectKind direction, InstancePool dialog, CancellationToken cancellationToken, ISourceControlTask progress)
		{
			DependencyComparisonTask dependenciesTask = (DependencyComparisonTask)dialog.Acquire(SourceControlOperation.BuildDependencies);
			try
			{
				// The direction chooses which side's dependencies are built.
				dependenciesTask.SetSource(direction);
				dependenciesTask.Execute(cancellationToken, progress);
			}
			finally
			{
				dialog.Release(dependenciesTask);
			}
		}

		internal static ICollection<ISchemaComparisonObject> GetAdditionalDependencies(IComparisonResult comparisonResult, IEnumerable<ComparisonItem> checkedObjects, SourceObjectKind direction, InstancePool dialog, CancellationToken cancellationToken, ISourceControlTask progress)
		{
			// Needs a comparison result, the user's checked items and a direction, all set before
			// Execute.
			SchemaSyncTask getObjectsWithDependenciesTask = (SchemaSyncTask)dialog.Acquire(SourceControlOperation.GetAdditionalDependencies);
			try
			{
				getObjectsWithDependenciesTask.ComparisonResult = comparisonResult;
				getObjectsWithDependenciesTask.SelectedItems(checkedObjects);
				getObjectsWithDependenciesTask.Scope(direction);
				getObjectsWithDependenciesTask.Execute(cancellationToken, progress);
				// Read after Execute and before release; holds the objects the task found in
				// addition to the checked ones.
				return getObjectsWithDependenciesTask.AdditionalDependencies();
			}
			finally
			{
				dialog.Release(getObjectsWithDependenciesTask);
			}
		}
	}
}
