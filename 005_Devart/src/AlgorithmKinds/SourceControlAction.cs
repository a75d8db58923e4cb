/*
 * Enumerates source control actions, with values 0 through 7, that are passed to task execution
 * and comparison calls.
 */
namespace AlgorithmKinds
{
    /// <summary>
    /// Source control actions.
    /// </summary>
    internal enum SourceControlAction
    {
        Refresh = 0,
        GetLatest = 1,
        Commit = 2,
        Revert = 3,
        GetDependencies = 4,
        UpdateDf = 5,
        CleanDf = 6,
        None = 7,
    }
}
