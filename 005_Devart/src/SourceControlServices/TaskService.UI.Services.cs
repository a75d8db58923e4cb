namespace SourceControlServices
{
    using System.Collections.Generic;
    using Devart.SytaTor.Compare;
    using TaskHandling;
    using ComparisonItems;
    using AlgorithmKinds;
    using OperationKinds;
    using SourceControlTasks;

    /// <summary>
    /// Defines services for source control management.
    /// </summary>
    internal interface ISourceControlController
    {
        /// <summary>
        /// Gets or sets the task handler.
        /// </summary>
        ITaskHandler Scope
        { get; set; }

        /// <summary>
        /// Adds a specified set of synchronization objects.
        /// </summary>
        void AddObjects(IEnumerable<ComparisonItem> objects, string errorMessage);

        /// <summary>
        /// Removes a specified set of synchronization objects.
        /// </summary>
        void RemoveObjects(IEnumerable<ComparisonItem> objects);

        /// <summary>
        /// Creates a list of <see cref="ISchemaComparisonObject"/> as a result of
        /// comparing with reposiory.
        /// </summary>
        ICollection<ISchemaComparisonObject> GetComparisonObjects(IEnumerable<ComparisonItem> includedObjects, SourceControlAction action);

        /// <summary>
        /// Refreshes selected items.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Commits selected items.
        /// </summary>
        void Commit();

        /// <summary>
        /// Reverts selected items.
        /// </summary>
        void Revert();
    }
}
