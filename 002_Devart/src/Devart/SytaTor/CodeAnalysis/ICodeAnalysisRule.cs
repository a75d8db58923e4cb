using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Represents a rule whose findings code analysis reports.
    /// </summary>
    public interface ICodeAnalysisRule
    {
        /// <summary>
        /// Gets the rule id that starts each message of the rule.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the category that the findings of the rule are reported with.
        /// </summary>
        ErrorCategory Status { get; }
    }
}
