// Stand-in for the maker's IDE shell framework (Devart.Shell): the text editor of the shell's SQL
// document, with markers over spans of its text and a caret placed by line and column.
using System.Drawing;
using System.Windows.Forms;

namespace Devart.Shell
{
	public enum TextMarkerType
	{
		SearchMatch
	}

	/// <summary>A span of text from a column of a line to a column of a line (0-based in the editor).</summary>
	public sealed class TextSpan
	{
		public static readonly TextSpan Empty = new TextSpan(0, 0, 0, 0);

		public TextSpan(int startColumn, int startLine, int endColumn, int endLine)
		{
			StartColumn = startColumn;
			StartLine = startLine;
			EndColumn = endColumn;
			EndLine = endLine;
		}

		public int StartColumn { get; private set; }
		public int StartLine { get; private set; }
		public int EndColumn { get; private set; }
		public int EndLine { get; private set; }

		public int Top
		{
			get { return StartLine; }
		}

		public int Left
		{
			get { return StartColumn; }
		}

		/// <summary>The span moved down by the lines and right by the columns.</summary>
		public TextSpan Shift(int lines, int columns)
		{
			return new TextSpan(StartColumn + columns, StartLine + lines, EndColumn + columns, EndLine + lines);
		}
	}

	public interface ITextEditor
	{
		TextMarkerCollection Markers { get; }
		/// <summary>X is the column, Y the line (0-based).</summary>
		Point CaretPosition { get; set; }
		/// <summary>Shows a dialog owned by the editor's window.</summary>
		DialogResult ShowWinFormsDialog(Form dialog);
	}

	/// <summary>The markers of an editor; a search match is shown with a highlighted background.</summary>
	public class TextMarkerCollection
	{
		private readonly TextEditor editor;

		internal TextMarkerCollection(TextEditor editor)
		{
			this.editor = editor;
		}

		public void Add(TextMarkerType type, TextSpan span)
		{
			int start = editor.Offset(span.StartColumn, span.StartLine), end = editor.Offset(span.EndColumn, span.EndLine);
			int selectionStart = editor.SelectionStart, selectionLength = editor.SelectionLength;
			editor.Select(start, end - start);
			editor.SelectionBackColor = Color.Yellow;
			editor.Select(selectionStart, selectionLength);
		}
	}

	/// <summary>A plain text editor.</summary>
	internal sealed class TextEditor : RichTextBox, ITextEditor
	{
		public TextEditor()
		{
			Markers = new TextMarkerCollection(this);
			Multiline = true;
			WordWrap = false;
			AcceptsTab = true;
			DetectUrls = false;
			Dock = DockStyle.Fill;
			Font = new Font(FontFamily.GenericMonospace, 10);
		}

		public TextMarkerCollection Markers { get; private set; }

		public Point CaretPosition
		{
			get
			{
				int line = GetLineFromCharIndex(SelectionStart);
				return new Point(SelectionStart - GetFirstCharIndexFromLine(line), line);
			}
			set
			{
				Select(Offset(value.X, value.Y), 0);
				ScrollToCaret();
			}
		}

		public DialogResult ShowWinFormsDialog(Form dialog)
		{
			return dialog.ShowDialog(FindForm());
		}

		internal int Offset(int column, int line)
		{
			return GetFirstCharIndexFromLine(line) + column;
		}
	}
}
