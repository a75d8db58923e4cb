namespace SourceControlTasks
{
  using System;
  using OperationKinds;
  using AlgorithmKinds;
  using DataSourceTypes;
  using ItemStatuses;

  /// <summary>
  /// Defines methods for source control task.
  /// </summary>
  internal interface ISourceControlTask
  {
    /// <summary>
    /// Gets source control operation type.
    /// </summary>
    SourceControlOperation Operation
    { get; }

    /// <summary>
    /// Gets the kind of the source control object.
    /// </summary>
    SourceObjectKind ObjectKind
    { get; }

    /// <summary>
    /// Gets the kind of the parent source control object.
    /// </summary>
    SourceObjectKind ParentKind
    { get; }

    /// <summary>
    /// Gets the source control action.
    /// </summary>
    SourceControlAction Action
    { get; }

    /// <summary>
    /// Gets the parent source control task.
    /// </summary>
    ISourceControlTask Parent
    { get; }

    /// <summary>
    /// Gets the resulting item status.
    /// </summary>
    ItemStatus Result
    { get; }

    /// <summary>
    /// Gets the task error.
    /// </summary>
    Exception Error
    { get; }
  }
}
