/*
 * Reports one document's code analysis findings to the shell's error list and output window.
 * BeforeAnalysis removes the document's existing errors. AddAnalysisUnit turns each finding into
 * an error and a matching output line. AfterAnalysis either shows the error list or writes a
 * completion message. Each of these steps goes through Invoke, which may queue the work
 * asynchronously, so a call can return before its step has run.
 */
using System;
using System.Runtime.CompilerServices;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.CodeAnalysis;

namespace DocumentAnalysis
{
	internal class DocumentCodeAnalysisContext : ICodeAnalysisContext
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DocumentCodeAnalysisContext(IDocument document)
		{
			this.document = document;
			// The document must also implement IErrorProvider; otherwise this cast throws
			// InvalidCastException.
			this.errorProvider = (IErrorProvider)document;
			this.syncInvoke = ServiceManager.SyncInvoke;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void BeforeAnalysis()
		{
			this.Invoke(new Action(this.ClearErrors));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddAnalysisUnit(AnalysisUnit unit)
		{
			this.Invoke(delegate()
			{
				DocumentUtils.GetTextEditor(this.document);
				TextSpan span = unit.Span.Shift(1, 1);
				// For example, a rule Id "R1" with message "Bad" gives "R1: Bad".
				string message = unit.Rule.Id + ": " + unit.Message;
				IError error = this.errorProvider.AddError(unit.Rule.Status, message, this.document.Moniker, span);
				// The output line is built from the stored error's moniker, category text, line
				// and column followed by the rule message, giving "doc: <category> (3, 5): R1:
				// Bad".
				string message2 = string.Format("{0}: {1} ({2}, {3}): {4}", new object[]
				{
					error.Moniker,
					error.Category.GetDisplayText(),
					error.Line,
					error.Column,
					message
				});
				ServiceManager.Output.OutputErrorString("General", message2, error);
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AfterAnalysis()
		{
			this.Invoke(new Action(this.ShowResults));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Invoke(Action action)
		{
			// Off the target thread, the action is queued with BeginInvoke and not awaited; on the
			// target thread, it runs inline before Invoke returns.
			if (this.syncInvoke.InvokeRequired)
			{
				this.syncInvoke.BeginInvoke(action, null);
				return;
			}
			action();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearErrors()
		{
			ServiceManager.ErrorList.RemoveErrors(this.document.Moniker);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowResults()
		{
			IErrorListService errorList = ServiceManager.ErrorList;
			// Count is read from the shared error list and is not filtered by this document's
			// moniker.
			if (errorList.Count > 0)
			{
				errorList.Window.ShowNoActivate();
				return;
			}
			IOutputService output = ServiceManager.Output;
			// Reached only when the error list is empty, and it writes "moniker: message".
			output.OutputString("General", string.Format("{0}: {1}", this.document.Moniker, CodeAnalysisSR.AnalyzeCompleteOutputMessage), true);
			output.Window.ShowNoActivate();
		}

		private IDocument document;

		private IErrorProvider errorProvider;

		private ISynchronizeInvokeEx syncInvoke;
	}
}
