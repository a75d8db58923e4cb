/*
 * Shows two texts side by side in read-only boxes and, when differences are on, marks the lines
 * that fall outside a longest common run of lines. Setting the texts or the ShowDifferences flag
 * calls Mark, which builds a table of shared-line lengths in CommonLines, walks it to pick the
 * shared lines of each side, and has Paint colour every other line. The host control puts a
 * compare control under a header of two captions with an equality image between them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell.Controls;

namespace Devart.SytaTor
{
	/// <summary>Shows two texts side by side, with the lines that differ marked when ShowDifferences is on.</summary>
	public interface ITextCompareControl
	{
		bool ShowDifferences { get; set; }
		string SourceText { get; }
		string TargetText { get; }
		void SetTexts(string sourceText, string targetText, object options);
	}

	/// <summary>
	/// The two texts in read-only boxes; a line of one side that the other lacks (after the longest
	/// run of lines they share) is marked.
	/// </summary>
	internal sealed class TextCompareControl : UserControl, ITextCompareControl, Devart.Shell.ICommandTarget
	{
		private static readonly Color Marked = Color.FromArgb(255, 230, 200);
		private readonly RichTextBox source = new RichTextBox { Name = "source", Dock = DockStyle.Fill, ReadOnly = true, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9F) };
		private readonly RichTextBox target = new RichTextBox { Name = "target", Dock = DockStyle.Fill, ReadOnly = true, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9F) };
		/// <summary>
		/// False by default, so Mark paints no lines until ShowDifferences is turned on.
		/// </summary>
		private bool showDifferences;

		public TextCompareControl()
		{
			var split = new SplitContainer { Dock = DockStyle.Fill };
			split.Panel1.Controls.Add(source);
			split.Panel2.Controls.Add(target);
			Controls.Add(split);
		}

		public string SourceText
		{
			get { return source.Text; }
		}

		public string TargetText
		{
			get { return target.Text; }
		}

		public bool ShowDifferences
		{
			get { return showDifferences; }
			set
			{
				showDifferences = value;
				Mark();
			}
		}

		public void SetTexts(string sourceText, string targetText, object options)
		{
			// A null text becomes empty, so Lines is an empty array and Mark marks nothing on that
			// side.
			source.Text = sourceText ?? string.Empty;
			target.Text = targetText ?? string.Empty;
			Mark();
		}

		/// <summary>The boxes handle their own keys (copy, select all); no shell command is theirs.</summary>
		public string ShortcutContext
		{
			get { return "TextEditor"; }
		}

		public void RegisterCommandHandlers(string commandName, string commandGroup, Devart.Shell.CommandHandler invoke, Devart.Shell.CommandHandler update)
		{
		}

		public Devart.Shell.CommandStatus InvokeCommand(Devart.Shell.ICommand command, object instance)
		{
			return Devart.Shell.CommandStatus.Unsupported;
		}

		public Devart.Shell.CommandStatus UpdateCommand(Devart.Shell.ICommand command, object instance)
		{
			return Devart.Shell.CommandStatus.Unsupported;
		}

		private void Mark()
		{
			string[] left = source.Lines;
			string[] right = target.Lines;
			var common = CommonLines(left, right);
			// With differences off, an empty set is painted, which still clears any earlier marks.
			Paint(source, showDifferences ? Enumerable.Range(0, left.Length).Where(i => !common.Item1.Contains(i)) : Enumerable.Empty<int>());
			Paint(target, showDifferences ? Enumerable.Range(0, right.Length).Where(i => !common.Item2.Contains(i)) : Enumerable.Empty<int>());
		}

		/// <summary>The lines of each side in a longest sequence of lines both have.</summary>
		private static Tuple<HashSet<int>, HashSet<int>> CommonLines(string[] left, string[] right)
		{
			// length[i, j] holds how many lines a longest common run of left[i..] and right[j..]
			// has; the extra row and column stay zero as the base past the last line. Time and
			// memory grow with the product of the two line counts.
			var length = new int[left.Length + 1, right.Length + 1];
			for (int i = left.Length - 1; i >= 0; i--)
				for (int j = right.Length - 1; j >= 0; j--)
					length[i, j] = left[i] == right[j] ? length[i + 1, j + 1] + 1 : Math.Max(length[i + 1, j], length[i, j + 1]);
			var first = new HashSet<int>();
			var second = new HashSet<int>();
			// At a mismatch, the walk skips the line whose skipping keeps the longer run; on a tie
			// the left line is skipped. Example: left a,b,c and right a,c: a matches, then
			// length[2,1] = 1 beats length[1,2] = 0, so b is skipped and c matches, giving {0,2}
			// and {0,1}, and b is marked.
			for (int i = 0, j = 0; i < left.Length && j < right.Length;)
			{
				// Lines are compared with ordinal ==, so a change in case or spacing makes lines
				// differ.
				if (left[i] == right[j])
				{
					first.Add(i++);
					second.Add(j++);
				}
				else if (length[i + 1, j] >= length[i, j + 1])
					i++;
				else
					j++;
			}
			return Tuple.Create(first, second);
		}

		private static void Paint(RichTextBox box, IEnumerable<int> lines)
		{
			// Resetting every character to the box's own background removes the previous marks
			// before the new ones are painted.
			box.SelectAll();
			box.SelectionBackColor = box.BackColor;
			foreach (int line in lines)
			{
				int start = box.GetFirstCharIndexFromLine(line);
				// GetFirstCharIndexFromLine gives -1 for a line the box does not have, so that
				// line is skipped.
				if (start < 0)
					continue;
				box.Select(start, box.Lines[line].Length);
				box.SelectionBackColor = Marked;
			}
			// Collapses the selection to the start, so no text is left shown as selected.
			box.Select(0, 0);
		}
	}

	/// <summary>Hosts a compare control under the captions and images of its two sides and of their equality.</summary>
	public class TextCompareHostControl : ScalableControl
	{
		private readonly Label sourceCaption = new Label { Name = "sourceCaption", AutoSize = true, ImageAlign = ContentAlignment.MiddleLeft };
		private readonly Label targetCaption = new Label { Name = "targetCaption", AutoSize = true, ImageAlign = ContentAlignment.MiddleLeft };
		private readonly PictureBox equality = new PictureBox { Width = 20, SizeMode = PictureBoxSizeMode.CenterImage };
		private readonly Panel content = new Panel { Dock = DockStyle.Fill };

		public TextCompareHostControl()
		{
			var header = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 22 };
			header.Controls.AddRange(new Control[] { sourceCaption, equality, targetCaption });
			// The fill panel goes in before the top header: docking is laid out from the last
			// added control, so the header takes the top and the content fills what is left.
			Controls.Add(content);
			Controls.Add(header);
		}

		public ITextCompareControl CompareControl { get; private set; }
		/// <summary>Held only: the control stays in its panel.</summary>
		public bool Detachable { get; set; }
		public string SourceCaption { get { return sourceCaption.Text; } set { sourceCaption.Text = value; } }
		public string TargetCaption { get { return targetCaption.Text; } set { targetCaption.Text = value; } }
		public Image SourceImage { get { return sourceCaption.Image; } set { sourceCaption.Image = value; } }
		public Image TargetImage { get { return targetCaption.Image; } set { targetCaption.Image = value; } }
		public Image EqualityImage { get { return equality.Image; } set { equality.Image = value; } }

		/// <summary>Shows the compare control in the host (the split container's panel it is in).</summary>
		public void Initialize(ITextCompareControl compareControl, Control splitContainer)
		{
			CompareControl = compareControl;
			// The compare control must also be a Control; any other implementation makes this cast
			// throw.
			var control = (Control)compareControl;
			control.Dock = DockStyle.Fill;
			// Clearing first means a second Initialize replaces the shown control instead of
			// stacking a second one.
			content.Controls.Clear();
			content.Controls.Add(control);
		}
	}
}
