// Stand-in for the maker's IDE shell framework (Devart.Shell): the message boxes that the shell
// shows for the parts.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Devart.Shell
{
	public interface IMessageService
	{
		string DefaultCaption { get; }
		void ShowMessage(IWin32Window owner, string text);
		void ShowWarning(IWin32Window owner, string text);
		void ShowError(IWin32Window owner, string text);
		void ShowError(IWin32Window owner, Exception exception);
		bool AskQuestion(IWin32Window owner, string text);
		bool AskQuestionFormatted(IWin32Window owner, string text);
		/// <summary>Asks with the buttons; the index of the button pressed (the escape button's when the box is closed).</summary>
		int ShowCustomMessage(IWin32Window owner, string text, string caption, string[] buttons, int defaultButton, int escapeButton, MessageBoxIcon icon);
	}

	/// <summary>A message about to be shown; a listener may answer it instead of the user.</summary>
	public sealed class MessageEventArgs : EventArgs
	{
		public MessageBoxIcon Kind { get; internal set; }
		public string Text { get; internal set; }
		/// <summary>Set by a listener to answer the message; the box is then not shown.</summary>
		public bool? Answer { get; set; }
	}

	public sealed class MessageService : IMessageService
	{
		/// <summary>Raised before every message; answering it keeps the box from showing.</summary>
		public static event EventHandler<MessageEventArgs> Showing;

		public MessageService(string caption)
		{
			DefaultCaption = caption;
		}

		public string DefaultCaption { get; private set; }

		private bool Show(IWin32Window owner, string text, MessageBoxIcon kind, MessageBoxButtons buttons)
		{
			var e = new MessageEventArgs { Kind = kind, Text = text };
			EventHandler<MessageEventArgs> handler = Showing;
			if (handler != null)
				handler(null, e);
			if (e.Answer.HasValue)
				return e.Answer.Value;
			DialogResult result = MessageBox.Show(owner ?? ServiceManager.Windows.DialogOwner, text, DefaultCaption, buttons, kind);
			return result == DialogResult.Yes || result == DialogResult.OK;
		}

		public void ShowMessage(IWin32Window owner, string text)
		{
			Show(owner, text, MessageBoxIcon.Information, MessageBoxButtons.OK);
		}

		public void ShowWarning(IWin32Window owner, string text)
		{
			Show(owner, text, MessageBoxIcon.Warning, MessageBoxButtons.OK);
		}

		public void ShowError(IWin32Window owner, string text)
		{
			Show(owner, text, MessageBoxIcon.Error, MessageBoxButtons.OK);
		}

		public void ShowError(IWin32Window owner, Exception exception)
		{
			ShowError(owner, exception.Message);
		}

		public bool AskQuestion(IWin32Window owner, string text)
		{
			return Show(owner, text, MessageBoxIcon.Question, MessageBoxButtons.YesNo);
		}

		public bool AskQuestionFormatted(IWin32Window owner, string text)
		{
			return AskQuestion(owner, text);
		}

		/// <summary>A box of two buttons: the first as OK, the second as Cancel; a yes answer of a listener is the default button.</summary>
		public int ShowCustomMessage(IWin32Window owner, string text, string caption, string[] buttons, int defaultButton, int escapeButton, MessageBoxIcon icon)
		{
			return Show(owner, text, icon, MessageBoxButtons.OKCancel) ? defaultButton : escapeButton;
		}
	}
}
