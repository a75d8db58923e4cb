namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Receives the findings of one code analysis run.
    /// </summary>
    public interface ICodeAnalysisContext
    {
        /// <summary>
        /// Called once before the analysis starts.
        /// </summary>
        void BeforeAnalysis();

        /// <summary>
        /// Reports a finding.
        /// </summary>
        void AddAnalysisUnit(AnalysisUnit unit);

        /// <summary>
        /// Called once after the analysis has ended.
        /// </summary>
        void AfterAnalysis();
    }
}
