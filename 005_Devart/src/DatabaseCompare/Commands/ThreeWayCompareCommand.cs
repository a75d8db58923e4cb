/*
 * Runs a three-way schema comparison with the database folder as the common base. The database and
 * the source folder are each compared against the database folder in parallel. Objects found in
 * both results are then compared directly between database and source folder. Each object is
 * sorted into the Context's source, target or result item lists. Matching removes objects from the
 * result lists as they are paired, so each object is handled once. The three comparison results
 * are disposed at the end.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ComparisonItems;
using ComparisonInfos;
using DataSourceTypes;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using OperationKinds;
using SourceControl.Comparison;
using SourceControl.LinkModels;
using SourceControlTasks;
using TaskCore;
using VersionControl.Operations;
using VersionControl.Session;

namespace DatabaseCompare.Commands
{
    internal class ThreeWayCompareCommand : ExecutableTask
    {
        public ThreeWayCompareCommand(LinkModel linkModel, VersionControlSession session)
            : base(linkModel, session)
        {
        }

        protected override void ExecuteCore(CancellationToken cancellationToken)
        {
            RunThreeWayCompare(cancellationToken);
        }

        private void RunThreeWayCompare(CancellationToken cancellationToken)
        {
            // The first two infos drive the parallel comparisons against the database folder. The
            // third compares database objects with source folder objects directly, and is used
            // only for objects present in both earlier results.
            var extractDbDf = new ComparisonInfo(SourceControlOperation.Compare, SourceObjectKind.Database, SourceObjectKind.DatabaseFolder, (ISourceControlTask)this.CurrentItem);
            var extractSfDf = new ComparisonInfo(SourceControlOperation.Compare, SourceObjectKind.SourceFolder, SourceObjectKind.DatabaseFolder, (ISourceControlTask)this.CurrentItem);
            var extractDbSfThirdArguments = new ComparisonInfo(SourceControlOperation.Compare, SourceObjectKind.Database, SourceObjectKind.SourceFolder, (ISourceControlTask)this.CurrentItem);

            IComparisonResult comparisonResultDbDf = null;
            IComparisonResult comparisonResultSfDf = null;

            // The tasks are created but not started, so cancellation can be checked once more
            // before either begins. Each lambda stores its result in a captured local that is read
            // only after both tasks finish.
            Task dbDfExtractTask = new Task(() => comparisonResultDbDf = OperationRunner.Compare(this.Model.SourceObjects, this.Model.TargetObjects,
                    this.Model.OperationHost, cancellationToken, extractDbDf), cancellationToken);
            Task sfDfExtractTask = new Task(() => comparisonResultSfDf = OperationRunner.Compare(this.Model.CheckedObjects, this.Model.TargetObjects,
                    this.Model.OperationHost, cancellationToken, extractSfDf), cancellationToken);

            cancellationToken.ThrowIfCancellationRequested();

            dbDfExtractTask.Start();
            sfDfExtractTask.Start();


            // WaitAll blocks until both comparisons finish. A failure in either surfaces here as
            // an AggregateException, before any result is read.
            Task.WaitAll(sfDfExtractTask, dbDfExtractTask);



            cancellationToken.ThrowIfCancellationRequested();

            IComparisonResult threeWayResult = null;
            var dbObjectsA = new List<IDbObject>();
            var dbObjectsB = new List<IDbObject>();
            // The direct comparison runs only if at least one object appears in both results.
            // Otherwise threeWayResult stays null, and paired objects that are not adds or removes
            // land in no list.
            if (TryPrepareThreeWayCompareInfo(comparisonResultDbDf, comparisonResultSfDf, dbObjectsA, dbObjectsB))
            {
                threeWayResult = OperationRunner.Compare(dbObjectsA, dbObjectsB, this.Model.OperationHost, cancellationToken, extractDbSfThirdArguments);
            }

            // This runs after TryPrepareThreeWayCompareInfo because it empties both result lists,
            // while the preparation step only reads them.
            PrepareObjectComparisonResult(comparisonResultDbDf, comparisonResultSfDf, threeWayResult, cancellationToken);

            comparisonResultDbDf.TryDispose();
            comparisonResultSfDf.TryDispose();
            threeWayResult.TryDispose();
        }

        private void PrepareObjectComparisonResult(IComparisonResult comparisonResultDbDf, IComparisonResult comparisonResultSfDf, IComparisonResult threeWayResult, CancellationToken cancellationToken)
        {
            // The loop walks backwards, so RemoveAt(i) never shifts an item that is still
            // unvisited. Pairing removes the partner from the source folder result, so after this
            // loop that list holds only unmatched objects.
            for (int i = comparisonResultDbDf.ComparisonObjects.Count - 1; i >= 0; i--)
            {
                cancellationToken.ThrowIfCancellationRequested();
                IComparisonObject objectInDsDf = comparisonResultDbDf.ComparisonObjects[i];
                IComparisonObject objectInSfDf = ExtractObjectDiffEquals(objectInDsDf, comparisonResultSfDf.ComparisonObjects);

                // The database side is checked first; an add or remove there goes to source items.
                // The source folder side is checked next and goes to target items. Only when
                // neither applies is the pair resolved through the three-way result.
                if (!ProceedAddRemove(objectInDsDf, objectInSfDf, Context.GetSourceItems()) && !ProceedAddRemove(objectInSfDf, objectInDsDf, Context.GetTargetItems()))
                {
                    ProccedObjectCompareResult(objectInDsDf, objectInSfDf, threeWayResult);
                }

                comparisonResultDbDf.ComparisonObjects.RemoveAt(i);
            }

            // The objects left here have no database counterpart. Only those in the OnlyInSource
            // state are added to target items; the rest are dropped.
            for (int i = comparisonResultSfDf.ComparisonObjects.Count - 1; i >= 0; i--)
            {
                cancellationToken.ThrowIfCancellationRequested();
                IComparisonObject objectInSfDf = comparisonResultSfDf.ComparisonObjects[i];
                ProceedAddRemove(objectInSfDf, null, Context.GetTargetItems());
                comparisonResultSfDf.ComparisonObjects.RemoveAt(i);
            }
        }

        /// <summary>
        /// Returns true when the object has been placed in the list. Either it exists only on the
        /// first side and has no counterpart, or the first side has removed it (it exists only in
        /// the base) while the counterpart still has it (Equal or Different).
        /// </summary>
        private bool ProceedAddRemove(IComparisonObject firstObject, IComparisonObject secondObject,
                IList<ComparisonItem> comparisonObjects)
        {
            // Example: table T exists in the database but not in the database folder, and has no
            // source folder counterpart. It is OnlyInSource with a null partner, so it is listed.
            if (secondObject == null && firstObject.State == ComparisonState.OnlyInSource)
            {
                comparisonObjects.Add(new ComparisonItem(firstObject));
                return true;
            }
            
            // OnlyInTarget means the object exists only in the database folder. The first side
            // removed it, and this counts only if the partner still has it unchanged or changed.
            if (secondObject != null && firstObject.State == ComparisonState.OnlyInTarget)
            {
                if (secondObject.State == ComparisonState.Equal || secondObject.State == ComparisonState.Different)
                {
                    comparisonObjects.Add(new ComparisonItem(firstObject));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the database object's match in the direct comparison, removing it from that
        /// list, and classifies the pair. It returns false without adding anything when the direct
        /// comparison did not run.
        /// </summary>
        private bool ProccedObjectCompareResult(IComparisonObject objectInDs, IComparisonObject objectInSf, IComparisonResult threeWayResult)
        {
            if (threeWayResult == null)
            {
                return false;
            }

            var objectInTw = ExtractObjectDiffEquals(objectInDs, threeWayResult.ComparisonObjects);
            return PriceComparisonObject(objectInDs, objectInSf, objectInTw);
        }

        private bool PriceComparisonObject(IComparisonObject objectInDs, IComparisonObject objectInSf, IComparisonObject objectInTw)
        {
            // Both sides added the object, or both changed it. The object is listed only when the
            // direct database-to-source-folder comparison shows the two versions differ.
            if (objectInDs.State == ComparisonState.OnlyInSource && objectInSf.State == ComparisonState.OnlyInSource ||
                    objectInDs.State == ComparisonState.Different && objectInSf.State == ComparisonState.Different)
            {
                if (objectInTw.State == ComparisonState.Different)
                {
                    Context.GetResultItems().Add(new ComparisonItem(objectInTw));
                }
            } else if (objectInDs.State == ComparisonState.Different && objectInSf.State == ComparisonState.Equal ||
                    objectInDs.State == ComparisonState.Equal && objectInSf.State == ComparisonState.Different)
            {
                Context.GetResultItems().Add(new ComparisonItem(objectInTw));
            } else if (objectInDs.State == ComparisonState.Equal && objectInSf.State == ComparisonState.Equal)
            {
                Context.GetResultItems().Add(new ComparisonItem(objectInDs, true));
            }

            return false;
        }

        /// <summary>
        /// Finds the object matching iCompareObjectInDs in the list, removes it and returns it, or
        /// returns null when none matches. The removal ensures each partner is consumed by only one
        /// pairing.
        /// </summary>
        private IComparisonObject ExtractObjectDiffEquals(IComparisonObject iCompareObjectInDs,
                IList<IComparisonObject> lstComparedSfObjs)
        {
            int i = ComparisonHelpers.IndexOfComparisonObject(iCompareObjectInDs, lstComparedSfObjs);
            if (i != -1)
            {
                IComparisonObject iCompareObjectInSf = lstComparedSfObjs[i];
                lstComparedSfObjs.RemoveAt(i);
                return iCompareObjectInSf;
            }

            return null;
        }

        /// <summary>
        /// Collects the Source objects of every pair present in both results into dbObjectsA
        /// (database side) and dbObjectsB (source folder side). Null Sources are skipped. It
        /// returns true if any pair matched, even when all of its Sources were null.
        /// </summary>
        private bool TryPrepareThreeWayCompareInfo(IComparisonResult comparisonResultDbDf,
                IComparisonResult comparisonResultSfDf, IList<IDbObject> dbObjectsA, IList<IDbObject> dbObjectsB)
        {
            bool result = false;
            for (int i = 0; i < comparisonResultDbDf.ComparisonObjects.Count; i++)
            {
                IComparisonObject iCompareObjectInDs =  comparisonResultDbDf.ComparisonObjects[i];
                int foundIndex = ComparisonHelpers.IndexOfComparisonObject(iCompareObjectInDs, comparisonResultSfDf.ComparisonObjects);
                if (foundIndex != -1)
                {
                    result = true;
                    if (iCompareObjectInDs.Source != null)
                    {
                        dbObjectsA.Add(iCompareObjectInDs.Source);
                    }

                    IDbObject dbObject = (comparisonResultSfDf.ComparisonObjects[foundIndex]).Source;
                    if (dbObject != null)
                    {
                        dbObjectsB.Add(dbObject);
                    }
                }
            }

            return result;
        }
    }
}
