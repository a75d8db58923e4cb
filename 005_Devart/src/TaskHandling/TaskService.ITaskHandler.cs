namespace TaskHandling
{
    using System.Collections.Generic;
    using AlgorithmKinds;
    using SourceControlTasks;

    /// <summary>
    /// Defines methods for handling source control tasks.
    /// </summary>
    internal interface ITaskHandler
    {
        /// <summary>
        /// Executes a set of tasks for the specified action.
        /// </summary>
        void ExecuteTasks(SourceControlAction action, IEnumerable<ISourceControlTask> tasks);

        /// <summary>
        /// Processes a single task.
        /// </summary>
        void ProcessTask(ISourceControlTask task);
    }
}
