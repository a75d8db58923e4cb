/*
 * Enumerates source control operations with explicit values 0 through 12, and each source control
 * task exposes one as its Operation.
 */
namespace OperationKinds
{
    /// <summary>
    /// Source control operations.
    /// </summary>
    internal enum SourceControlOperation
    {
        RefreshRepository = 0,
        Compare = 1,
        BuildDependencies = 2,
        GetAdditionalDependencies = 3,
        Synchronize = 4,
        Checkout = 5,
        Checkin = 6,
        Revert = 7,
        Dummy = 8,
        OtherOperations = 9,
        OneWayCompare = 10,
        ThreeWayCompare = 11,
        /// <summary>
        /// None takes the highest value, 12.
        /// </summary>
        None = 12,
    }
}
