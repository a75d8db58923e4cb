namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// The groups that code analysis rules belong to.
    /// </summary>
    public enum CodeAnalysisRuleGroup
    {
        BestPractice,
        Performance,
        Deprecated
    }
}
