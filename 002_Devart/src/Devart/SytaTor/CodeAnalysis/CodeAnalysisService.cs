/*
 * Starts one analysis per call on the document's text as it stands at that moment and sends
 * progress to a dialog tied to the document's text editor. Any error the finished operation
 * reports is shown in an error message owned by the shell's dialog owner window.
 */
using Devart.Shell;
using DocumentAnalysis;
using ProgressDialogs;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Runs code analysis on documents in the background, with a progress dialog that can cancel it.
    /// </summary>
    internal class CodeAnalysisService : ICodeAnalysisService
    {
        private readonly IIocContainer container;

        public CodeAnalysisService(IIocContainer container)
        {
            this.container = container;
        }

        public void AnalyzeDocument(ISqlDocument document)
        {
            var context = new DocumentCodeAnalysisContext(document);
            var progressTarget = new ProgressDialogTarget(DocumentUtils.GetTextEditor(document));
            var operation = new CodeAnalysisOperation(container, document.Text, context, progressTarget);
            operation.Done += (sender, e) =>
            {
                if (e.Error != null)
                    ServiceManager.Messages.ShowError(ServiceManager.Windows.DialogOwner, e.Error);
            };
            // Done is hooked before Start, so an operation that finishes at once still has its
            // error shown.
            operation.Start();
        }
    }
}
