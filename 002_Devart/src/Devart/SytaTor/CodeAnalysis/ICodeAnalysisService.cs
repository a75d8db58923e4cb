using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Provides a way to analyze code.
    /// </summary>
    public interface ICodeAnalysisService
    {
        /// <summary>
        /// Analyzes the text of a SQL document with the enabled rules of the active profile and
        /// reports the findings in the error list of the document.
        /// </summary>
        void AnalyzeDocument(ISqlDocument document);
    }
}
