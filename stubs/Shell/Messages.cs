// Stand-in for the maker's IDE shell framework (Devart.Shell): the message boxes that the shell
// shows for the parts.
using System;
using System.Collections.Generic;
using System.Linq;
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
		/// <summary>Asks the question; the text is a format when arguments are given.</summary>
		bool AskQuestionFormatted(IWin32Window owner, string format, params object[] args);
		/// <summary>
		/// Shows the text with the buttons; returns the index of the button pressed, the escape
		/// button's (or -1 when that is the default button) when the box is closed.
		/// </summary>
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

		public bool AskQuestionFormatted(IWin32Window owner, string format, params object[] args)
		{
			return AskQuestion(owner, args.Length == 0 ? format : string.Format(format, args));
		}

		/// <summary>
		/// A box with a button per text. A listener's yes presses the default button, its no the
		/// escape button, or the first other one when that is the default too.
		/// </summary>
		public int ShowCustomMessage(IWin32Window owner, string text, string caption, string[] buttons, int defaultButton, int escapeButton, MessageBoxIcon icon)
		{
			var e = new MessageEventArgs { Kind = icon, Text = text };
			Showing?.Invoke(null, e);
			if (e.Answer.HasValue)
			{
				if (e.Answer.Value)
					return defaultButton;
				return escapeButton != defaultButton ? escapeButton : Enumerable.Range(0, buttons.Length).First(i => i != defaultButton);
			}
			using (var form = new Form { Text = caption ?? DefaultCaption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, MinimizeBox = false, MaximizeBox = false })
			{
				var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
				int chosen = escapeButton != defaultButton ? escapeButton : -1;
				for (int i = buttons.Length - 1; i >= 0; i--)
				{
					int index = i;
					var button = new Button { Text = buttons[i], AutoSize = true };
					button.Click += (s, a) => { chosen = index; form.Close(); };
					panel.Controls.Add(button);
					if (i == defaultButton)
						form.AcceptButton = button;
					else if (i == escapeButton)
						form.CancelButton = button;
				}
				form.Controls.Add(new Label { Text = text, AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(12), MaximumSize = new System.Drawing.Size(500, 0) });
				form.Controls.Add(panel);
				form.ShowDialog(owner ?? ServiceManager.Windows.DialogOwner);
				return chosen;
			}
		}
	}
}
