using System.Runtime.InteropServices;
using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis.SqlServer
{
    /// <summary>
    /// The code analysis module of the SQL Server provider: Analyze Code runs on the active SQL
    /// document.
    /// </summary>
    [Guid("84F96DFF-6A15-4A59-89E5-4C5A184479FE")]
    [OptionPage(Id = "CodeAnalysisGeneralPage", Name = "CodeAnalysisCommonOptionPage", Resource = typeof(CodeAnalysisSR))]
    public class SqlCodeAnalysisModule : CodeAnalysisModule
    {
        public SqlCodeAnalysisModule()
            : base(Constants.SqlProviderId)
        {
            RegisterCommandHandlers("AnalyzeCode", "CodeAnalysis", AnalyzeCode, UpdateAnalyzeCode);
        }

        /// <summary>
        /// Gets the active SQL document when code analysis can report in it.
        /// </summary>
        private static ISqlDocument ActiveDocument
        {
            get
            {
                var document = ServiceManager.Documents.ActiveDocument as ISqlDocument;
                return document is IErrorProvider ? document : null;
            }
        }

        private void AnalyzeCode(ICommand command, ref CommandStatus status, object instance)
        {
            ISqlDocument document = ActiveDocument;
            if (document != null)
                ((ICodeAnalysisService)GetService(typeof(ICodeAnalysisService).GUID)).AnalyzeDocument(document);
        }

        /// <summary>
        /// The command is shown in the editions with code analysis, and enabled on a SQL document.
        /// </summary>
        private void UpdateAnalyzeCode(ICommand command, ref CommandStatus status, object instance)
        {
            command.Visible = ServiceManager.Features.IsAvailable("CodeAnalysis");
            command.Enabled = command.Visible && ActiveDocument != null;
        }
    }
}
