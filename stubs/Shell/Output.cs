// Stand-in for the maker's IDE shell framework (Devart.Shell): the Output pane, where the shell and
// the parts write what they report.
using System;
using System.Windows.Forms;
using Devart.Shell.Controls;

namespace Devart.Shell
{
	public interface IOutputService
	{
		IToolWindow Window { get; }
		string Text { get; }
		void OutputString(string text);
		void OutputErrorString(string text);
		/// <summary>Writes to a pane of the Output window, ending the line when newLine; this Output window has one pane.</summary>
		void OutputString(string pane, string text, bool newLine);
		/// <summary>Writes a line that tells of an error of the Error List and shows the window.</summary>
		void OutputErrorString(string pane, string text, IError error);
		void StartGroup(string caption);
		void EndGroup();
		void SetScroll(bool scroll);
		void StartGroup(string pane, string caption, bool activate);
		/// <summary>Writes the closing line of the group and ends it.</summary>
		void EndGroup(string pane, string message, bool activate);
		void SetScroll(string pane, bool scroll);
	}

	internal sealed class OutputControl : ToolWindowControl
	{
		public readonly TextBox TextBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false };

		public OutputControl()
		{
			Text = "Output";
			Controls.Add(TextBox);
		}
	}

	internal sealed class OutputService : IOutputService
	{
		/// <summary>The Output pane's id.</summary>
		public static readonly Guid Id = new Guid("34E76E81-EE4A-11D0-AE2E-00A0C90FFFC3");
		private readonly OutputControl control = new OutputControl();
		// What was written: Mono's text box sometimes leaves appended text out of its Text.
		private readonly System.Text.StringBuilder written = new System.Text.StringBuilder();
		private bool scroll = true;

		public OutputService(WindowService windows)
		{
			Window = windows.Add(Id, control, "Output");
		}

		public IToolWindow Window { get; private set; }

		public string Text
		{
			get { return written.ToString(); }
		}

		public void OutputString(string text)
		{
			text = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
			written.Append(text);
			control.TextBox.AppendText(text);
			if (scroll)
				control.TextBox.ScrollToCaret();
		}

		public void OutputErrorString(string text)
		{
			OutputString(text);
			Window.Show();
		}

		public void OutputString(string pane, string text, bool newLine)
		{
			OutputString(newLine ? text + Environment.NewLine : text);
		}

		public void OutputErrorString(string pane, string text, IError error)
		{
			OutputErrorString(text + Environment.NewLine);
		}

		public void StartGroup(string caption)
		{
			if (Text.Length > 0 && !Text.EndsWith(Environment.NewLine))
				OutputString(Environment.NewLine);
			OutputString("------ " + caption + " ------" + Environment.NewLine);
		}

		public void EndGroup()
		{
			OutputString(Environment.NewLine);
		}

		public void SetScroll(bool scroll)
		{
			this.scroll = scroll;
		}

		public void StartGroup(string pane, string caption, bool activate)
		{
			StartGroup(caption);
		}

		public void EndGroup(string pane, string message, bool activate)
		{
			OutputString(message + Environment.NewLine);
			EndGroup();
		}

		public void SetScroll(string pane, bool scroll)
		{
			SetScroll(scroll);
		}
	}
}
