/*
 * Every record is kept in a list and mirrored by one row of a DataTable, and the focused row
 * handle is used as an index into both. SetColumns rebuilds the table's schema and replays the
 * kept records, while AddRecord appends a single record. Each record is parsed as an event XML
 * whenever it is shown, and messages or records that fail to parse show their raw text. A focus
 * change fills the details box with the focused event's data and actions. The splitter position is
 * held as a fraction of the split's height so that it survives resizes and layout round trips.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Devart.Shell.Utils;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.SqlServer.Trace.Template;
using FileCache;
using KeyedValues;
using PackageReferences;
using TextGridViews;
using XEventTraces;

namespace Devart.SytaTor.SqlServer.Trace.UI
{
	/// <summary>
	/// The view of a profiler document: a row for each event (its name, SQL text, time and the
	/// trace's columns) or message, and the data and actions of the focused event below. The grid's
	/// data source is the table of the rows.
	/// </summary>
	internal class ProfilerView : UserControl
	{
		/// <summary>
		/// These names are tried in order, and the first one the event has as data or action fills
		/// TextData; an event with both statement and sql_text shows statement.
		/// </summary>
		private static readonly string[] SqlTextNames = { "batch_text", "statement", "sql_text" };
		private readonly DataTable table = new DataTable("Events");
		/// <summary>
		/// Every record since the last Clear is kept here so SetColumns can rebuild the rows and
		/// ShowDetails can parse the focused one again.
		/// </summary>
		private readonly List<CacheRecord> records = new List<CacheRecord>();
		private readonly GridControl grid = new GridControl { Name = "grid", Dock = DockStyle.Fill };
		private readonly CappedTextGridView gridView = new CappedTextGridView();
		private readonly TextBox details = new TextBox { Name = "details", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
		private readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
		/// <summary>
		/// This is the fraction of the split's height given to the grid; 0.66 puts the splitter
		/// about two thirds of the way down.
		/// </summary>
		private float splitPosition = 0.66f;

		public ProfilerView(PopupProvider popup, object document)
		{
			gridView.GridControl = grid;
			gridView.OptionsBehavior.Editable = false;
			gridView.FocusedRowChanged += (s, e) => ShowDetails();
			grid.MouseUp += (s, e) =>
			{
				if (e.Button == MouseButtons.Right)
					popup.ShowPopup(grid, e.Location, document);
			};
			split.Panel1.Controls.Add(grid);
			split.Panel2.Controls.Add(details);
			Controls.Add(split);
			// The table starts with only the three fixed columns.
			SetColumns(new KeyValuePair<string, Type>[0]);
		}

		/// <summary>Whether the newest event stays in sight.</summary>
		public bool AutoScroll { get; set; }

		/// <summary>The trace's columns, after the event's name, SQL text and time.</summary>
		public void SetColumns(IEnumerable<KeyValuePair<string, Type>> columns)
		{
			// The grid is detached while the table's columns change and is reattached once the new
			// schema is in place.
			grid.DataSource = null;
			table.Clear();
			table.Columns.Clear();
			table.Columns.Add("Event", typeof(string));
			table.Columns.Add("TextData", typeof(string));
			table.Columns.Add("Timestamp", typeof(string));
			// A name that is already present, including any of the fixed three, is skipped, and a
			// null type becomes string.
			foreach (var column in columns)
				if (!table.Columns.Contains(column.Key))
					table.Columns.Add(column.Key, column.Value ?? typeof(string));
			gridView.Columns.Clear();
			grid.DataSource = table;
			// The kept records are replayed so the emptied table again has one row per record,
			// with values for the new columns.
			foreach (CacheRecord record in records)
				AddRow(record);
		}

		public void AddRecord(CacheRecord record)
		{
			// The record and its row are added together so that their indexes stay aligned.
			records.Add(record);
			AddRow(record);
			if (AutoScroll)
				gridView.SyncVerticalScroll();
		}

		public void Clear()
		{
			records.Clear();
			table.Clear();
			details.Text = string.Empty;
		}

		/// <summary>The SQL text of the focused event; null for a message or none.</summary>
		public string GetFocusedSql()
		{
			int index = gridView.FocusedRowHandle;
			return index >= 0 && index < table.Rows.Count ? table.Rows[index]["TextData"] as string : null;
		}

		public void SelectAll()
		{
			grid.SelectAll();
		}

		/// <summary>The selected rows' cells to the clipboard, a row a line.</summary>
		public void CopyRows()
		{
			// Each selected row's Tag is read as a row index; negative indexes are dropped and the
			// rest are sorted into table order, with cells separated by tabs.
			var rows = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => (int)r.Tag).Where(h => h >= 0).OrderBy(h => h)
				.Select(h => string.Join("\t", table.Rows[h].ItemArray.Select(v => Convert.ToString(v, CultureInfo.CurrentCulture))));
			string text = string.Join(Environment.NewLine, rows);
			// An empty selection leaves the clipboard untouched.
			if (text.Length > 0)
				MiscUtils.SetDataToClipboard(text, DataFormats.UnicodeText);
		}

		public void CopyCell()
		{
			gridView.CopyFocusedText();
		}

		public XmlProfilerControlLayout GetLayout()
		{
			// The live splitter is read back as a fraction; at zero height the last fraction is
			// kept instead of storing an infinite or NaN ratio.
			if (split.Height > 0)
				splitPosition = (float)split.SplitterDistance / split.Height;
			var layout = new XmlProfilerControlLayout { HorizontalSplitPosition = splitPosition, LayoutMode = split.Panel2Collapsed ? ProfilerLayoutMode.GridMode : ProfilerLayoutMode.FullMode };
			layout.MainGrid.AutoScroll = AutoScroll;
			return layout;
		}

		public void SetLayout(XmlProfilerControlLayout layout)
		{
			splitPosition = layout.HorizontalSplitPosition;
			split.Panel2Collapsed = layout.LayoutMode == ProfilerLayoutMode.GridMode;
			// A layout with no grid section turns autoscroll off.
			AutoScroll = layout.MainGrid != null && layout.MainGrid.AutoScroll;
			PlaceSplitter();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			PlaceSplitter();
		}

		private void PlaceSplitter()
		{
			// For example, a height of 600 at 0.66 gives 396; the value is applied only if both
			// panels stay above their minimum sizes, otherwise the splitter stays where it is.
			int distance = (int)(split.Height * splitPosition);
			if (distance > split.Panel1MinSize && distance < split.Height - split.Panel2MinSize)
				split.SplitterDistance = distance;
		}

		/// <summary>
		/// A message shows as the event; an event shows its name, SQL text, time and the values its
		/// data or actions have for the trace's columns.
		/// </summary>
		private void AddRow(CacheRecord record)
		{
			DataRow row = table.NewRow();
			TraceEvent e = Parse(record);
			if (e == null)
				row["Event"] = record.Text;
			else
			{
				row["Event"] = e.Name;
				row["Timestamp"] = e.Timestamp;
				row["TextData"] = SqlTextNames.Select(n => Value(e, n)).FirstOrDefault(v => v != null);
				// The loop starts at 3 to skip Event, TextData and Timestamp, which are filled
				// above.
				for (int i = 3; i < table.Columns.Count; i++)
				{
					string value = Value(e, table.Columns[i].ColumnName);
					// A missing value, or one that fails to convert, leaves the cell as DBNull.
					if (value != null)
						row[i] = ToColumnValue(value, table.Columns[i].DataType);
				}
			}
			table.Rows.Add(row);
		}

		private void ShowDetails()
		{
			int index = gridView.FocusedRowHandle;
			// A negative handle, such as when nothing is focused, or a handle past the list clears
			// the details.
			if (index < 0 || index >= records.Count)
			{
				details.Text = string.Empty;
				return;
			}
			TraceEvent e = Parse(records[index]);
			if (e == null)
			{
				details.Text = records[index].Text;
				return;
			}
			var text = new StringBuilder();
			// Each line reads "name = text" and prefers the text over the raw value; action lines
			// are prefixed with their package.
			foreach (KeyedText data in e.GetData())
				text.Append(data.Name).Append(" = ").AppendLine(data.Text ?? data.Value);
			foreach (QualifiedName action in e.GetActions())
				text.Append(action.GetPackage()).Append('.').Append(action.Name).Append(" = ").AppendLine(action.Text ?? action.Value);
			details.Text = text.ToString();
		}

		private static TraceEvent Parse(CacheRecord record)
		{
			// Messages are never parsed, and malformed event XML is treated like a message so the
			// row shows the raw text.
			if (record.IsMessage)
				return null;
			try
			{
				return TraceEvent.Parse(record.Text);
			}
			catch (XEventException)
			{
				return null;
			}
			catch (System.Xml.XmlException)
			{
				return null;
			}
		}

		/// <summary>The text of the event's data of the name, else of its action of the name.</summary>
		private static string Value(TraceEvent e, string name)
		{
			// Data is searched before actions, so when a data field and an action share a name,
			// the data's text wins.
			KeyedText data = e.GetData().FirstOrDefault(d => d.Name == name);
			if (data != null)
				return data.Text ?? data.Value;
			QualifiedName action = e.GetActions().FirstOrDefault(a => a.Name == name);
			return action == null ? null : action.Text ?? action.Value;
		}

		private static object ToColumnValue(string value, Type type)
		{
			try
			{
				// The invariant culture is used, so "1.5" converts to a double whatever the user's
				// locale is.
				return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return DBNull.Value;
			}
			catch (InvalidCastException)
			{
				return DBNull.Value;
			}
			catch (OverflowException)
			{
				return DBNull.Value;
			}
		}
	}
}
