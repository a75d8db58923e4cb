/*
 * Turns source-control enum values into localized display strings from SourceControlSR.
 * GetTaskInfoText chooses the text by the task's operation. Some operations choose further by
 * object kind, others fill a format string with data-source names. When the operation is None, it
 * falls back to the task's action through GetAlgorithmText. Any value without a case throws
 * ArgumentException carrying that value's name.
 */
using System;
using AlgorithmKinds;
using DataSourceTypes;
using OperationKinds;
using SourceControlTasks;

namespace SourceControl.Resources
{
    internal static class SourceControlTextResolver
    {
        /// <summary>
        /// Maps the three source kinds to their display names; GetTaskInfoText uses it to fill in
        /// the format placeholders.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDataSourceTypeText(SourceObjectKind obj)
        {
            switch (obj)
            {
                case SourceObjectKind.Database: return Devart.SytaTor.SourceControlSR.DataSourceTypeDatabase;
                case SourceObjectKind.DatabaseFolder: return Devart.SytaTor.SourceControlSR.DataSourceTypeDatabaseFolder;
                case SourceObjectKind.SourceFolder: return Devart.SytaTor.SourceControlSR.DataSourceTypeSourceFolder;
                default: throw new ArgumentException(obj.ToString());
            }
        }

        /// <summary>
        /// The result depends on which task properties the operation reads: ObjectKind, ParentKind
        /// or Action. A value outside the handled cases in any of them throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetTaskInfoText(ISourceControlTask taskInfo)
        {
            switch (taskInfo.Operation)
            {
                // Refresh text is fixed per object kind, with no format arguments.
                case SourceControlOperation.RefreshRepository:
                    switch (taskInfo.ObjectKind)
                    {
                        case SourceObjectKind.Database:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshDatabaseRepository;
                        case SourceObjectKind.DatabaseFolder:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshDatabaseFolderRepository;
                        case SourceObjectKind.SourceFolder:
                            return Devart.SytaTor.SourceControlSR.TaskInfoRefreshSourceFolderRepository;
                        default:
                            throw new ArgumentException(taskInfo.ObjectKind.ToString());
                    }
                // The format receives the object kind's name first and the parent kind's name
                // second, so the resource string must place its placeholders in that order.
                case SourceControlOperation.Compare:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoCompare,
                        GetDataSourceTypeText(taskInfo.ObjectKind),
                        GetDataSourceTypeText(taskInfo.ParentKind));
                case SourceControlOperation.Synchronize:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoSynchronize,
                        GetDataSourceTypeText(taskInfo.ObjectKind),
                        GetDataSourceTypeText(taskInfo.ParentKind));
                case SourceControlOperation.Checkout:
                    return Devart.SytaTor.SourceControlSR.TaskInfoCheckout;
                case SourceControlOperation.Checkin:
                    return Devart.SytaTor.SourceControlSR.TaskInfoCheckin;
                // Only the object kind is formatted in, so ParentKind is not read for this
                // operation.
                case SourceControlOperation.BuildDependencies:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoBuildDependencies,
                        GetDataSourceTypeText(taskInfo.ObjectKind));
                case SourceControlOperation.GetAdditionalDependencies:
                    return string.Format(Devart.SytaTor.SourceControlSR.TaskInfoGetAdditionalDependencies,
                        GetDataSourceTypeText(taskInfo.ObjectKind));
                case SourceControlOperation.Revert:
                    return Devart.SytaTor.SourceControlSR.TaskInfoRevert;
                case SourceControlOperation.OtherOperations:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOtherOperations;
                case SourceControlOperation.OneWayCompare:
                    return Devart.SytaTor.SourceControlSR.TaskInfoOneWayCompare;
                case SourceControlOperation.ThreeWayCompare:
                    return Devart.SytaTor.SourceControlSR.TaskInfoThreeWayCompare;
                // With no operation set, the text describes the task's action instead.
                case SourceControlOperation.None:
                    return GetAlgorithmText(taskInfo.Action);
                default:
                    throw new ArgumentException(taskInfo.Operation.ToString());
            }
        }

        /// <summary>
        /// Maps each action to its display string. GetLatest uses the checkout text and Commit uses
        /// the checkin text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetAlgorithmText(SourceControlAction obj)
        {
            switch (obj)
            {
                case SourceControlAction.Refresh: return Devart.SytaTor.SourceControlSR.AlgorithmTypeRefresh;
                case SourceControlAction.GetLatest: return Devart.SytaTor.SourceControlSR.AlgorithmTypeCheckout;
				case SourceControlAction.Commit: return Devart.SytaTor.SourceControlSR.AlgorithmTypeCheckin;
                case SourceControlAction.Revert: return Devart.SytaTor.SourceControlSR.AlgorithmTypeRevert;
                case SourceControlAction.GetDependencies: return Devart.SytaTor.SourceControlSR.AlgorithmTypeDependencies;
                // UpdateDf and CleanDf fall through to the same case, so both show the same text.
                case SourceControlAction.UpdateDf:
                case SourceControlAction.CleanDf: return Devart.SytaTor.SourceControlSR.AlgorithmItemUpdateDf;
                default: throw new ArgumentException(obj.ToString());
            }
        }
    }
}
