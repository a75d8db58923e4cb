/*
 * Exercises the server event profiler against a test server whose extended-events catalog is
 * seeded through the sys.dm_xe views. It covers the wizard opened from the start page, the session
 * it creates on the server, the document that shows captured events, saving and reopening that
 * document, and its commands. Connect seeds the server and makes it current. OpenWizard and
 * WaitForWizard wait for the General page to be usable, Next clicks Next and waits for the named
 * page's grid, and Check ticks a grid row as a click would. StartTrace chains these for the User
 * Events template. Query reads the server over a separate connection, so assertions see what the
 * wizard really created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Devart.Shell;
using Devart.Shell.Wizards;
using Devart.SytaTor;
using Devart.SytaTor.Shell.StartPage.Model;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.SqlServer.Trace.UI;
using Devart.SytaTor.SqlServer.Trace.Views;
using Xunit;
using static SytaTor.Tests.ControlSearch;

namespace SytaTor.Tests
{
	public class ProfilerTests
	{
		/// <summary>
		/// These package and module identifiers are shared by every seeded row, so objects, types,
		/// map values and columns join to their packages.
		/// </summary>
		private const string Package = "655fd93f-3364-40d5-b2ba-330f7ffb6491", Package0 = "60aa9fbf-673b-4553-b7ed-71dca7f5e972", Module = "ce79811f-1a80-40e1-8f5d-7445a3f375e7";

		/// <summary>The extended events of a server: three events, two actions, a source and a comparator of predicates, the file target.</summary>
		internal static readonly string Seed = @"
INSERT INTO sys.dm_xe_packages (name, guid, description, capabilities, module_guid) VALUES
  (N'sqlserver', '" + Package + @"', N'Extended events for SQL Server', NULL, '" + Module + @"'),
  (N'package0', '" + Package0 + @"', N'Default package', NULL, '" + Module + @"');
INSERT INTO sys.dm_xe_objects (name, object_type, package_guid, description, capabilities, type_name, type_package_guid) VALUES
  (N'user_event', N'event', '" + Package + @"', N'Fired by sp_trace_generate_event', NULL, NULL, NULL),
  (N'sql_batch_completed', N'event', '" + Package + @"', N'A batch has completed', NULL, NULL, NULL),
  (N'rpc_completed', N'event', '" + Package + @"', N'A procedure call has completed', NULL, NULL, NULL),
  (N'sql_text', N'action', '" + Package + @"', N'The text of the batch', NULL, N'unicode_string', '" + Package0 + @"'),
  (N'database_name', N'action', '" + Package + @"', N'The current database', NULL, N'unicode_string', '" + Package0 + @"'),
  (N'session_id', N'pred_source', '" + Package + @"', N'The session', NULL, N'uint16', '" + Package0 + @"'),
  (N'equal_uint64', N'pred_compare', '" + Package0 + @"', N'Equality of numbers', NULL, N'uint64', '" + Package0 + @"'),
  (N'uint16', N'type', '" + Package0 + @"', N'Unsigned 16-bit integer', NULL, NULL, NULL),
  (N'uint64', N'type', '" + Package0 + @"', N'Unsigned 64-bit integer', NULL, NULL, NULL),
  (N'unicode_string', N'type', '" + Package0 + @"', N'Unicode string', NULL, NULL, NULL),
  (N'binary_data', N'type', '" + Package0 + @"', N'Binary data', NULL, NULL, NULL),
  (N'etw_channel', N'map', '" + Package0 + @"', N'Channels', NULL, NULL, NULL),
  (N'keyword_map', N'map', '" + Package + @"', N'Keywords', NULL, NULL, NULL),
  (N'event_file', N'target', '" + Package0 + @"', N'Events to a file', NULL, NULL, NULL);
INSERT INTO sys.dm_xe_map_values (name, object_package_guid, map_key, map_value) VALUES
  (N'etw_channel', '" + Package0 + @"', 2, N'Analytic'), (N'keyword_map', '" + Package + @"', 1, N'execution'), (N'keyword_map', '" + Package + @"', 2, N'user');
INSERT INTO sys.dm_xe_object_columns (name, column_id, object_name, object_package_guid, type_name, type_package_guid, column_type, column_value, description) VALUES
  (N'CHANNEL', 0, N'user_event', '" + Package + @"', N'etw_channel', '" + Package0 + @"', N'readonly', N'2', NULL),
  (N'KEYWORD', 1, N'user_event', '" + Package + @"', N'keyword_map', '" + Package + @"', N'readonly', N'2', NULL),
  (N'event_id', 2, N'user_event', '" + Package + @"', N'uint16', '" + Package0 + @"', N'data', NULL, N'The id of the event'),
  (N'user_info', 3, N'user_event', '" + Package + @"', N'unicode_string', '" + Package0 + @"', N'data', NULL, N'The text given'),
  (N'CHANNEL', 0, N'sql_batch_completed', '" + Package + @"', N'etw_channel', '" + Package0 + @"', N'readonly', N'2', NULL),
  (N'KEYWORD', 1, N'sql_batch_completed', '" + Package + @"', N'keyword_map', '" + Package + @"', N'readonly', N'1', NULL),
  (N'duration', 2, N'sql_batch_completed', '" + Package + @"', N'uint64', '" + Package0 + @"', N'data', NULL, N'How long it took'),
  (N'batch_text', 3, N'sql_batch_completed', '" + Package + @"', N'unicode_string', '" + Package0 + @"', N'data', NULL, N'The batch'),
  (N'CHANNEL', 0, N'rpc_completed', '" + Package + @"', N'etw_channel', '" + Package0 + @"', N'readonly', N'2', NULL),
  (N'KEYWORD', 1, N'rpc_completed', '" + Package + @"', N'keyword_map', '" + Package + @"', N'readonly', N'1', NULL),
  (N'duration', 2, N'rpc_completed', '" + Package + @"', N'uint64', '" + Package0 + @"', N'data', NULL, N'How long it took'),
  (N'statement', 3, N'rpc_completed', '" + Package + @"', N'unicode_string', '" + Package0 + @"', N'data', NULL, N'The call');
";

		/// <summary>A private package (capability 1) and its event, which lacks the capability itself.</summary>
		private static readonly string PrivateEvent = @"
INSERT INTO sys.dm_xe_packages (name, guid, description, capabilities, module_guid) VALUES
  (N'secaudit', 'b4e2a6c1-0d3f-4a8e-9c71-2f5d8e6a3b90', N'Private events', 1, '" + Module + @"');
INSERT INTO sys.dm_xe_objects (name, object_type, package_guid, description, capabilities, type_name, type_package_guid) VALUES
  (N'audit_login', N'event', 'b4e2a6c1-0d3f-4a8e-9c71-2f5d8e6a3b90', N'A login was audited', NULL, NULL, NULL);
INSERT INTO sys.dm_xe_object_columns (name, column_id, object_name, object_package_guid, type_name, type_package_guid, column_type, column_value, description) VALUES
  (N'CHANNEL', 0, N'audit_login', 'b4e2a6c1-0d3f-4a8e-9c71-2f5d8e6a3b90', N'etw_channel', '" + Package0 + @"', N'readonly', N'2', NULL);
";

		/// <summary>A server seeded with the script (and the extended events), made the current connection.</summary>
		internal static IDataConnection Connect(RunningShell shell, string script = "")
		{
			// Seed comes first, so an extra script can change or delete seeded rows, as the tests
			// do when they set ProductVersion or delete user_event.
			return shell.Connect(Seed + script, "Events", null);
		}

		/// <summary>Opens the wizard from the start page's Profile Server Events link and waits for its General page.</summary>
		internal static WizardForm OpenWizard(RunningShell shell)
		{
			// The link is found on the UI thread but run through BeginInvoke, so the test thread
			// isn't held while the link's command shows the wizard. WaitForWizard then polls for
			// the form.
			CommandLinkModel link = shell.Ui(() => StartPageTests.Model(shell).FindLink("liProfileServerEvents"));
			shell.Form.BeginInvoke((Action)link.Execute);
			return WaitForWizard(shell);
		}

		/// <summary>Waits for the wizard's General page to be ready: its templates listed, its connection open.</summary>
		private static WizardForm WaitForWizard(RunningShell shell)
		{
			// A disposed or hidden wizard form is skipped, as is one for which InvokeRequired is
			// true.
			WizardForm form = shell.WaitFor(() => Application.OpenForms.OfType<WizardForm>().FirstOrDefault(f => !f.IsDisposed && f.Visible && !f.InvokeRequired));
			// The General page counts as ready once the template combo has items, its view is
			// enabled and Next is enabled. Returning null keeps WaitFor polling.
			shell.WaitFor(() => Find<ComboBox>(form, "cbTemplate")?.Items.Count > 0 && Find<GeneralView>(form).Enabled && form.NextButton.Enabled ? form : null);
			return form;
		}

		private static Wizard WizardOf(WizardForm form)
		{
			// The form's private wizard field is read by reflection to get the current page and
			// its id.
			return (Wizard)typeof(WizardForm).GetField("wizard", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>Clicks Next and waits until the page's view is ready: its grid bound and the wizard's buttons open.</summary>
		internal static GridControl Next(RunningShell shell, WizardForm form, string page)
		{
			shell.Ui(() => form.NextButton.PerformClick());
			return shell.WaitFor(() =>
			{
				Wizard wizard = WizardOf(form);
				// Requiring the page id first keeps the grid of the page just left from being
				// taken.
				GridControl grid = wizard.CurrentPageId == page ? Find<GridControl>(wizard.CurrentPage) : null;
				// The page counts as ready when the grid is bound, the page is enabled and either
				// Next or Finish is enabled, so the last page also qualifies.
				return grid != null && grid.DataSource != null && wizard.CurrentPage.Enabled && (form.NextButton.Enabled || form.FinishButton.Enabled) ? grid : null;
			});
		}

		private static void ChooseTemplate(RunningShell shell, WizardForm form, string name)
		{
			shell.Ui(() =>
			{
				ComboBox templates = Find<ComboBox>(form, "cbTemplate");
				// First throws if no template has that name, so a template the server's version
				// lacks fails the test here.
				templates.SelectedItem = templates.Items.Cast<object>().First(t => t.ToString() == name);
			});
		}

		/// <summary>Checks the row of the grid whose item the predicate picks, as a click on its check cell does.</summary>
		private static void Check<T>(RunningShell shell, GridControl grid, Func<T, bool> pick)
		{
			shell.Ui(() =>
			{
				var view = (GridView)grid.MainView;
				// Row handles from 0 to RowCount + 9 are tried, and the first whose row is a T
				// that the predicate accepts is taken. With no such row First throws and the test
				// fails.
				int handle = Enumerable.Range(0, view.RowCount + 10).First(h => view.GetRow(h) is T && pick((T)view.GetRow(h)));
				// The row is focused first, so setting its Checked cell acts as a click in that
				// row.
				view.FocusedRowHandle = handle;
				view.SetRowCellValue(handle, view.Columns["Checked"], true);
			});
		}

		/// <summary>Runs the wizard on the User Events template, its events going to a trace file of the test, to its document.</summary>
		internal static ProfilerDocument StartTrace(RunningShell shell)
		{
			WizardForm form = OpenWizard(shell);
			ChooseTemplate(shell, form, "User Events");
			// The trace file goes under the test's config folder.
			shell.Ui(() => Find<TextBox>(form, "txtTraceFile").Text = Path.Combine(shell.ConfigFolder, "Trace.pdtf"));
			shell.Ui(() => form.FinishButton.PerformClick());
			// A document counts only once it has a window and its trace is running.
			return shell.WaitFor(() => ServiceManager.Documents.Documents.OfType<ProfilerDocument>().FirstOrDefault(d => d.Window != null && d.IsTraceRunning()));
		}

		private static List<object[]> Query(IDataConnection connection, string sql)
		{
			// Only the Data Source is kept from the connection's string. The query runs on the
			// same server over a new connection that is closed once the rows are read.
			var builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connection.ConnectionSupport.ConnectionString };
			using (var server = new Devart.Data.SqlServer.SqlConnection("Data Source=" + builder["Data Source"]))
			{
				server.Open();
				return Devart.SytaTor.DbObjects.DbObject.Rows(server, sql);
			}
		}

		private static ProfilerView View(ProfilerDocument document)
		{
			// The profiler view is the control of the document's Design view.
			return (ProfilerView)document.Views["Design"].Control;
		}

		/// <summary>The rows the document's grid shows.</summary>
		private static DataTable Table(ProfilerDocument document)
		{
			return (DataTable)Find<GridControl>(View(document)).DataSource;
		}

		private static List<string> Rows(RunningShell shell, ProfilerDocument document)
		{
			// Each row becomes its values joined by "|", for example "user_event|<batch
			// text>|<timestamp>|hello" with the columns Event, TextData, Timestamp and user_info.
			return shell.Ui(() => Table(document).Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToList());
		}

		[Fact]
		public void TheWizardStartsASessionWithTheEventsActionsFilterAndColumnsChosenOnItsPages()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = Connect(shell);
				WizardForm form = OpenWizard(shell);
				DateTimePicker stopAt = shell.Ui(() => Find<DateTimePicker>(form, "dtpStopAt"));
				// The Stop At picker's text must equal its value in the culture's general "G"
				// format.
				Assert.Equal(shell.Ui(() => stopAt.Value.ToString("G")), shell.Ui(() => stopAt.Text));
				ChooseTemplate(shell, form, "User Events");

				GridControl events = Next(shell, form, "Events");
				// Show All is a private check item of the events view, clicked so that
				// sql_batch_completed can be checked next.
				shell.Ui(() => ((DevExpress.XtraBars.BarCheckItem)typeof(EventsView).GetField("barCheckItemShowAll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find<EventsView>(form))).PerformClick());
				Check<Enums.EventItem>(shell, events, e => e.SystemName == "sql_batch_completed");
				// user_event comes checked from the template. The checked names are read in the
				// grid's order.
				Assert.Equal(new[] { "sql_batch_completed", "user_event" }, shell.Ui(() => ((IEnumerable<Enums.EventItem>)events.DataSource).Where(e => e.Checked).Select(e => e.SystemName).ToArray()));

				GridControl actions = Next(shell, form, "Actions");
				Check<ActionMenus.ActionMenuItem>(shell, actions, a => a.GetActionName() == "database_name");

				GridControl filters = Next(shell, form, "Filters");
				// The template brings a single filter, on the User Event's event_id equal to 82.
				Assert.Equal("User Event event_id = 82", shell.Ui(() => string.Join(",", ((IEnumerable<Tracing.Filters.FilterPredicate>)filters.DataSource).Select(f => f.Event + " " + f.Source + " " + f.Comparator + " " + f.Pattern))));

				GridControl columns = Next(shell, form, "Columns");
				Assert.Equal(new[] { "user_info" }, shell.Ui(() => ((IEnumerable<Models.ColumnKey>)Find<GridControl>(form, "gridControlColumns").DataSource).Select(c => c.GetName()).ToArray()));

				shell.Ui(() => form.FinishButton.PerformClick());
				ProfilerDocument document = shell.WaitFor(() => ServiceManager.Documents.Documents.OfType<ProfilerDocument>().FirstOrDefault(d => d.Window != null));

				// Joining sys.dm_xe_sessions on a non-null address and a matching name keeps only
				// the events of a started session, ordered by name.
				List<object[]> sessionEvents = Query(connection, "SELECT e.name, e.predicate, s.name FROM sys.server_event_session_events e JOIN sys.dm_xe_sessions s ON s.address IS NOT NULL JOIN sys.server_event_sessions x ON x.event_session_id = e.event_session_id AND x.name = s.name ORDER BY e.name");
				Assert.Equal(new[] { "sql_batch_completed", "user_event" }, sessionEvents.Select(r => (string)r[0]));
				// sql_batch_completed has no predicate. user_event's predicate holds the template
				// filter's field and value.
				Assert.Null(sessionEvents[0][1] as string);
				Assert.Contains("event_id", (string)sessionEvents[1][1]);
				Assert.Contains("82", (string)sessionEvents[1][1]);
				// Each action is stored once for each of the two events, so every name appears
				// twice. database_name was checked on the Actions page; sql_text wasn't checked
				// here.
				Assert.Equal(new[] { "database_name", "database_name", "sql_text", "sql_text" }, Query(connection, "SELECT name FROM sys.server_event_session_actions ORDER BY name").Select(r => (string)r[0]));
				Assert.Equal("event_file", Query(connection, "SELECT name FROM sys.server_event_session_targets").Single()[0]);
				// The table has the Event, TextData and Timestamp columns plus user_info, the one
				// column chosen.
				Assert.Equal(new[] { "Event", "TextData", "Timestamp", "user_info" }, shell.Ui(() => Table(document).Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray()));
			}
		}

		[Fact]
		public void TheEventsPageLeavesOutTheEventOfAPrivatePackage()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				// The private package's event is seeded next to the public ones.
				Connect(shell, PrivateEvent);
				WizardForm form = OpenWizard(shell);
				shell.Ui(() => form.NextButton.PerformClick());
				// The events listed once the page is ready, or none when an error is shown first.
				string[] events = shell.WaitFor(() =>
				{
					Wizard wizard = WizardOf(form);
					GridControl grid = wizard.CurrentPageId == "Events" ? Find<GridControl>(wizard.CurrentPage) : null;
					// If a message is shown first, the wait ends with an empty list rather than
					// timing out. The error then surfaces through the message check below.
					if (shell.Messages.Count > 0)
						return new string[0];
					return grid?.DataSource != null && wizard.CurrentPage.Enabled && form.NextButton.Enabled ? ((IEnumerable<Enums.EventItem>)grid.DataSource).Select(e => e.SystemName).OrderBy(n => n).ToArray() : null;
				});
				// Messages are copied and the wizard is closed before any assertion runs, so a
				// failing assertion doesn't leave the wizard open.
				List<string> shown = shell.Ui(() => shell.Messages.ToList());
				shell.CloseWizard(form);
				Assert.Empty(shown);
				Assert.Equal(new[] { "rpc_completed", "sql_batch_completed", "user_event" }, events);
			}
		}

		[Fact]
		public void ResetToDefaultOnTheFiltersPageSkipsTheFiltersOfATemplateEventTheServerLacks()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				// Deleting user_event leaves the User Events template naming an event the server
				// doesn't have.
				Connect(shell, "DELETE FROM sys.dm_xe_objects WHERE name = N'user_event';");
				WizardForm form = OpenWizard(shell);
				ChooseTemplate(shell, form, "User Events");
				// The template's event is not on the server, so none is checked and Next waits for one.
				shell.Ui(() => form.NextButton.PerformClick());
				// The Next helper can't be used here, because its wait also needs Next or Finish
				// enabled, and both stay off while no event is checked.
				GridControl events = shell.WaitFor(() => WizardOf(form).CurrentPageId == "Events" && WizardOf(form).CurrentPage.Enabled && Find<GridControl>(WizardOf(form).CurrentPage) is GridControl grid && grid.DataSource != null ? grid : null);
				shell.Ui(() => ((DevExpress.XtraBars.BarCheckItem)typeof(EventsView).GetField("barCheckItemShowAll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find<EventsView>(form))).PerformClick());
				Check<Enums.EventItem>(shell, events, e => e.SystemName == "sql_batch_completed");
				Next(shell, form, "Actions");
				GridControl filters = Next(shell, form, "Filters");
				// The Filters view and Next must both be enabled before Reset to default is
				// clicked.
				shell.WaitFor(() => Find<FiltersView>(form).Enabled && form.NextButton.Enabled ? form : null);
				// Reset to default: the template's filter on the missing event is left out, without an error.
				Exception reset = Record.Exception(() => shell.Ui(() => Find<Button>(form, "btnResetToDefault").PerformClick()));
				int count = shell.Ui(() => ((IEnumerable<Tracing.Filters.FilterPredicate>)filters.DataSource).Count());
				bool next = shell.Ui(() => form.NextButton.Enabled);
				shell.CloseWizard(form);
				Assert.Null(reset);
				Assert.Equal(0, count);
				Assert.True(next);
			}
		}

		[Fact]
		public void TheTemplatesOfferedAreThoseOfTheServersVersion()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				// With ProductVersion set to 11.0.2100.60, only the Standard template is offered,
				// and its server version is 11000000.
				Connect(shell, "UPDATE sys.server_properties SET value = N'11.0.2100.60' WHERE name = N'ProductVersion';");
				WizardForm form = OpenWizard(shell);
				Assert.Equal(new[] { "Standard" }, shell.Ui(() => Find<ComboBox>(form, "cbTemplate").Items.Cast<object>().Select(t => t.ToString()).ToArray()));
				Assert.Equal(11000000, shell.Ui(() => ((ProfilerTemplates.ProfilerTemplateItem)Find<ComboBox>(form, "cbTemplate").SelectedItem).GetServerVersion()));
				shell.CloseWizard(form);
			}
			using (var shell = new RunningShell(licensed: true))
			{
				// With the seed's own version both templates are listed. Sorting makes their order
				// fixed, and the selected one reports 12000000.
				Connect(shell);
				WizardForm form = OpenWizard(shell);
				Assert.Equal(new[] { "Standard", "User Events" }, shell.Ui(() => Find<ComboBox>(form, "cbTemplate").Items.Cast<object>().Select(t => t.ToString()).OrderBy(n => n).ToArray()));
				Assert.Equal(12000000, shell.Ui(() => ((ProfilerTemplates.ProfilerTemplateItem)Find<ComboBox>(form, "cbTemplate").SelectedItem).GetServerVersion()));
				shell.CloseWizard(form);
			}
		}

		[Fact]
		public void TheWizardsGridsEditOnlyTheColumnsThatAllowItAndAFilterWithoutAPatternIsRefusedUntilItHasOne()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				Connect(shell);
				// This second, non-current connection has the same seed and is chosen later on the
				// General page.
				IDataConnection other = shell.Connect(Seed, "Other", null, current: false);
				WizardForm form = OpenWizard(shell);
				ChooseTemplate(shell, form, "User Events");
				// Whether an editor opens in the column's cell of the first data row, as typing in it does.
				Func<GridControl, string, bool> editable = (grid, field) => shell.Ui(() =>
				{
					// The rows' Tag holds the view's row handle, as the comparisons on Tag == 1
					// below rely on. Rows with a negative tag are skipped, so the first data row
					// is taken.
					grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (int)r.Tag >= 0).Cells[((GridView)grid.MainView).Columns[field].Index];
					// BeginEdit returns whether an editor opened. The edit is then cancelled and
					// ended, so the grid is left unchanged for the next check.
					bool editing = grid.BeginEdit(true);
					grid.CancelEdit();
					grid.EndEdit();
					return editing;
				});
				Assert.False(editable(Next(shell, form, "Events"), "Name"));
				GridControl actions = Next(shell, form, "Actions");
				Assert.False(editable(actions, "Name"));
				Assert.False(editable(actions, "Description"));
				GridControl filters = Next(shell, form, "Filters");
				var view = (GridView)filters.MainView;
				shell.Ui(() =>
				{
					// The new row gets an operator, all events, the first source and the
					// equal_uint64 comparator, but no pattern. Focusing row 0 then leaves the new
					// row, which validates it.
					view.AddNewRow();
					int row = view.FocusedRowHandle;
					// The presenter comes from a private field of the filters view, so the source
					// and comparator are the same objects its editors offer.
					var presenter = (Presenters.TraceFilterPresenter)typeof(FiltersView).GetField("filtersViewModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find<FiltersView>(form));
					view.SetRowCellValue(row, view.Columns["Operator"], new Tracing.Operators.PredicateOperator(Devart.SytaTor.SqlServer.Trace.Filter.PredicateOperatorName.And));
					view.SetRowCellValue(row, view.Columns["Event"], Enums.EventItem.AllEvents);
					view.SetRowCellValue(row, view.Columns["Source"], presenter.GetSources().First());
					view.SetRowCellValue(row, view.Columns["Comparator"], presenter.GetComparators().First(c => c.Name == "equal_uint64"));
					view.FocusedRowHandle = 0;
				});
				// The grid cell of the new row shows the same Event text as the view's display
				// text.
				Assert.Equal(shell.Ui(() => view.GetRowCellDisplayText(1, view.Columns["Event"])), shell.Ui(() => filters.Rows.Cast<DataGridViewRow>().Single(r => (int)r.Tag == 1).Cells[view.Columns["Event"].Index].FormattedValue));
				// The error marks the invalid row that was left, not the row the focus went to.
				Func<string> errors = () => shell.Ui(() => string.Join(",", filters.Rows.Cast<DataGridViewRow>().Where(r => (int)r.Tag >= 0).Select(r => r.Tag + ":" + r.Cells.Cast<DataGridViewCell>().Count(c => c.ErrorText != ""))));
				// Each part reads "handle:cells with an error": row 0 has none, while row 1 has
				// one error for its empty pattern.
				Assert.Equal("0:0,1:1", errors());
				Assert.True(shell.Ui(() => view.HasColumnErrors));
				// While a row is invalid, neither Next nor Finish is enabled.
				Assert.False(shell.Ui(() => form.NextButton.Enabled || form.FinishButton.Enabled));

				// A pattern typed and another row clicked: the grid ends the edit, the row left is valid, the clicked row stays current.
				shell.Ui(() =>
				{
					view.FocusedRowHandle = 1;
					filters.CurrentCell = filters.CurrentRow.Cells[view.Columns["Pattern"].Index];
					filters.BeginEdit(true);
					filters.EditingControl.Text = "44";
					// Moving CurrentCell to row 0 ends the edit, so 44 is committed before row 1
					// is validated.
					filters.CurrentCell = filters.Rows.Cast<DataGridViewRow>().First(r => (int)r.Tag == 0).Cells[view.Columns["Pattern"].Index];
				});
				Assert.Equal("0:0,1:0", errors());
				Assert.True(shell.Ui(() => form.NextButton.Enabled && form.FinishButton.Enabled && view.FocusedRowHandle == 0));
				Assert.Equal("44", shell.Ui(() => Convert.ToString(view.GetRowCellValue(1, view.Columns["Pattern"]))));

				// A pattern typed and Next clicked at once: the row is validated as the focus leaves the grid.
				shell.Ui(() =>
				{
					view.FocusedRowHandle = 1;
					filters.CurrentCell = filters.CurrentRow.Cells[view.Columns["Pattern"].Index];
					filters.BeginEdit(true);
					filters.EditingControl.Text = "53";
				});
				// Only the focus moves to Next here. The helper below clicks it, so the typed 53
				// must be committed and validated as the grid loses focus.
				shell.Ui(() => form.NextButton.Select());
				Next(shell, form, "Columns");
				Assert.Equal("0:0,1:0", errors());

				// Back on the General page another connection chosen: on the Filters page again, the filter on all events stays.
				foreach (string page in new[] { "Filters", "Actions", "Events", "General" })
				{
					// Back through every page to General, waiting at each until it is current,
					// enabled and Next is enabled.
					shell.Ui(() => form.BackButton.PerformClick());
					shell.WaitFor(() => WizardOf(form).CurrentPageId == page && WizardOf(form).CurrentPage.Enabled && form.NextButton.Enabled ? form : null);
				}
				// Choosing the other connection makes the later pages load again for that server.
				shell.Ui(() => Find<ComboBox>(form, "cbConnection").SelectedItem = other);
				shell.WaitFor(() => Find<GeneralView>(form).Enabled && form.NextButton.Enabled ? form : null);
				foreach (string page in new[] { "Events", "Actions", "Filters" })
				{
					// Each page waits until its view has loaded for the other server.
					Next(shell, form, page);
					// The page's first control is taken as its view. Its being enabled, with Next,
					// marks the load as done.
					shell.WaitFor(() => WizardOf(form).CurrentPage.Controls[0].Enabled && form.NextButton.Enabled ? form : null);
				}
				// The filters are read now and asserted only after the wizard is closed.
				string kept = shell.Ui(() => string.Join(",", ((IEnumerable<Tracing.Filters.FilterPredicate>)filters.DataSource).Select(f => f.Event)));

				// An invalid row added and then every row deleted with the Delete key: no error is left and Next opens.
				shell.Ui(() => { view.AddNewRow(); view.FocusedRowHandle = 0; });
				// A new row with no values, left by focusing row 0, marks column errors and turns
				// Next off.
				Assert.True(shell.Ui(() => view.HasColumnErrors && !form.NextButton.Enabled));
				shell.Ui(() =>
				{
					// Rows are deleted from the highest handle down, so the handles still to
					// delete keep their meaning.
					foreach (int row in new[] { 2, 1, 0 })
					{
						// Delete acts on the focused row. OnKeyDown is protected, so the key
						// reaches the grid through reflection, as a keypress would.
						view.FocusedRowHandle = row;
						// The Delete key pressed in the grid.
						typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(filters, new object[] { new KeyEventArgs(Keys.Delete) });
					}
				});
				bool open = shell.Ui(() => !view.HasColumnErrors && form.NextButton.Enabled);
				string left = errors();
				shell.CloseWizard(form);
				// Both the template's filter and the filter on all events survive the change of
				// connection.
				Assert.Equal("User Event,(All events)", kept);
				// An empty string means no data rows are left, so no row carries an error.
				Assert.Equal("", left);
				Assert.True(open, "Errors are left or Next stays closed with no filters.");
			}
		}

		[Fact]
		public void TheEventsTheServerWritesToTheSessionShowInTheDocument()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = Connect(shell);
				ProfilerDocument document = StartTrace(shell);
				// Event id 82 makes the server fire user_event and satisfies the template's
				// event_id filter.
				Query(connection, "EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'hello'");
				string row = shell.WaitFor(() => Rows(shell, document).FirstOrDefault(r => r.StartsWith("user_event|")));
				// The row holds the event's name, then the batch as TextData, then the timestamp,
				// and it ends with the user_info text.
				Assert.StartsWith("user_event|EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'hello'|", row);
				Assert.EndsWith("|hello", row);

				// Stopped, the session keeps what it wrote and the document shows nothing more.
				ICommand stop = shell.Ui(() => ServiceManager.Commands.FindCommand("ServerEventProfiler", "StopTrace"));
				shell.Ui(() => ServiceManager.Commands.InvokeCommand(stop, null));
				Query(connection, "EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'late'");
				// There is no row to wait for when nothing should arrive, so a fixed pause gives a
				// late event time to show.
				System.Threading.Thread.Sleep(1000);
				Assert.DoesNotContain(Rows(shell, document), r => r.EndsWith("|late"));
			}
		}

		[Fact]
		public void ASavedDocumentOpensAgainWithTheEventsOfItsTraceFile()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = Connect(shell);
				ProfilerDocument document = StartTrace(shell);
				Query(connection, "EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'kept'");
				shell.WaitFor(() => Rows(shell, document).FirstOrDefault(r => r.EndsWith("|kept")));

				// Yes to saving the trace as the program closes, then the file dialog cancelled: the program stays open with it.
				shell.Form.BeginInvoke((Action)shell.Form.Close);
				Form dialog = shell.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != shell.Form && f.Visible));
				shell.Ui(() => dialog.Close());
				shell.WaitUntilClosed(dialog);
				// The save question was asked, and the document is still open afterwards.
				Assert.Equal("Save the changes of Trace?", shell.Messages.Last());
				Assert.Same(document, shell.Ui(() => ServiceManager.Documents.Documents.OfType<ProfilerDocument>().SingleOrDefault()));

				// Saved as another file after, the document leaves the first file's trace file as it was.
				string file = Path.Combine(shell.ConfigFolder, "Events" + ProfilerDocument.Extension);
				shell.Ui(() =>
				{
					// Two Save As commands in a row, then the document is closed without saving.
					// Closing also leaves the server with no event session, as checked next.
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Standard", "SaveAs"), file);
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Standard", "SaveAs"), Path.Combine(shell.ConfigFolder, "Copy" + ProfilerDocument.Extension));
					ServiceManager.Documents.CloseDocument(document, SaveOptions.None);
				});
				Assert.Empty(Query(connection, "SELECT name FROM sys.server_event_sessions"));

				shell.Ui(() => ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Standard", "Open"), file));
				ProfilerDocument opened = shell.Ui(() => ServiceManager.Documents.Documents.OfType<ProfilerDocument>().Single());
				Assert.NotSame(document, opened);
				Assert.Equal("Events", opened.Name);
				List<string> rows = Rows(shell, opened);
				// The first row is the start notice naming the connection, and the saved event
				// follows it exactly once.
				Assert.StartsWith("Trace started on Events.", rows[0]);
				Assert.Single(rows, r => r.StartsWith("user_event|") && r.EndsWith("|kept"));
				Assert.Equal(new[] { "Event", "TextData", "Timestamp", "user_info" }, shell.Ui(() => Table(opened).Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray()));

				// Started again, the document creates its session on the server again.
				shell.Ui(() => ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("ServerEventProfiler", "StartTrace"), null));
				Assert.True(shell.Ui(() => opened.IsTraceRunning()));
				Assert.Equal("user_event", Query(connection, "SELECT name FROM sys.server_event_session_events").Single()[0]);
			}
		}

		[Fact]
		public void ATraceWithoutATemplateSavedAfterAClearOpensInTheNextRunWithTheEventsShownThen()
		{
			string file;
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = Connect(shell);
				WizardForm form = OpenWizard(shell);
				// Without a template, events are checked by hand. Finish is enabled once one event
				// is checked.
				shell.Ui(() => Find<CheckBox>(form, "chkUseTemplate").Checked = false);
				shell.Ui(() => Find<TextBox>(form, "txtTraceFile").Text = Path.Combine(shell.ConfigFolder, "Run1.pdtf"));
				Check<Enums.EventItem>(shell, Next(shell, form, "Events"), e => e.SystemName == "user_event");
				Assert.True(shell.Ui(() => form.FinishButton.Enabled));
				shell.Ui(() => form.FinishButton.PerformClick());
				ProfilerDocument document = shell.WaitFor(() => ServiceManager.Documents.Documents.OfType<ProfilerDocument>().FirstOrDefault(d => d.Window != null && d.IsTraceRunning()));
				Query(connection, "EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'cleared'");
				shell.WaitFor(() => Rows(shell, document).FirstOrDefault(r => r.Contains("'cleared'")));
				// The clear empties the document before "kept" arrives, so the saved file should
				// hold only what came after it.
				shell.Ui(() => ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("ServerEventProfiler", "ClearTraceWindow"), null));
				Query(connection, "EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'kept'");
				shell.WaitFor(() => Rows(shell, document).FirstOrDefault(r => r.Contains("'kept'")));
				file = Path.Combine(shell.ConfigFolder, "Run1" + ProfilerDocument.Extension);
				shell.Ui(() => ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Standard", "SaveAs"), file));
			}
			// A second shell stands for the next run of the program and opens the file the first
			// run saved.
			using (var shell = new RunningShell(licensed: true))
			{
				shell.Ui(() => ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Standard", "Open"), file));
				List<string> rows = Rows(shell, shell.Ui(() => ServiceManager.Documents.Documents.OfType<ProfilerDocument>().Single()));
				Assert.Single(rows, r => r.Contains("'kept'"));
				Assert.DoesNotContain(rows, r => r.Contains("'cleared'"));
			}
		}

		[Fact]
		public void ChangingOrRemovingTheConnectionOfARunningTraceAsksFirst()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = Connect(shell);
				ProfilerDocument document = StartTrace(shell);
				var connections = (DataConnectionService)ServiceManager.GetService<IDataConnectionService>();
				string question = string.Format(UISR.ConnectionIsUsedInDocument, document.Name);

				// No: the connection stays as it is and the trace runs on.
				EventHandler<MessageEventArgs> no = (s, e) => e.Answer = false;
				// The handler answers every question No. It is removed in finally, so the next
				// Modify gets the Yes this test expects.
				MessageService.Showing += no;
				try
				{
					// The declined change makes Modify return false and leaves the trace running.
					Assert.False(shell.Ui(() => connections.Modify(connection, connection.ConnectionSupport.ConnectionString, Guid.Empty)));
				}
				finally
				{
					MessageService.Showing -= no;
				}
				Assert.StartsWith(question, shell.Messages.Last());
				Assert.True(shell.Ui(() => document.IsTraceRunning()));

				// Yes: the trace stops and the connection changes.
				Assert.True(shell.Ui(() => connections.Modify(connection, connection.ConnectionSupport.ConnectionString, Guid.Empty)));
				Assert.False(shell.Ui(() => document.IsTraceRunning()));
				// The question shown, which ends with the continue text, stops the trace before
				// the connection changes.
				Assert.EndsWith(UISR.ContinueModifyingConnection, shell.Messages.Last());

				// A connection whose trace doesn't run is changed without a question.
				int asked = shell.Messages.Count;
				Assert.True(shell.Ui(() => connections.Modify(connection, connection.ConnectionSupport.ConnectionString, Guid.Empty)));
				Assert.Equal(asked, shell.Messages.Count);

				// Removed while a trace runs, the connection takes its document with it.
				shell.Ui(() => ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("ServerEventProfiler", "StartTrace"), null));
				// Removing the connection asks too, and it also closes the profiler document that
				// used it.
				Assert.True(shell.Ui(() => connections.Remove(connection)));
				Assert.EndsWith(UISR.ContinueRemovingConnection, shell.Messages.Last());
				Assert.Empty(shell.Ui(() => ServiceManager.Documents.Documents.OfType<ProfilerDocument>().ToList()));
			}
		}

		[Fact]
		public void TheWizardNeedsAValidatedLicenceAndAServerWithExtendedEvents()
		{
			using (var shell = new RunningShell())
			{
				Connect(shell);
				ICommand command = shell.Ui(() => ServiceManager.Commands.FindCommand("ServerEventProfiler", "ProfileServerEvents"));
				// Without a licence the command throws, the base exception is a LicenseException
				// and no wizard form is shown.
				Exception refused = Record.Exception(() => shell.Ui(() => ServiceManager.Commands.InvokeCommand(command, null)));
				Assert.IsType<System.ComponentModel.LicenseException>(refused.GetBaseException());
				Assert.Empty(shell.Ui(() => Application.OpenForms.OfType<WizardForm>().Where(f => f.Visible && !f.InvokeRequired).ToList()));
			}
			using (var shell = new RunningShell(licensed: true))
			{
				// ProductVersion 9.0.5000.0 makes the server one the wizard rejects for lacking
				// extended events.
				IDataConnection old = Connect(shell, "UPDATE sys.server_properties SET value = N'9.0.5000.0' WHERE name = N'ProductVersion';");
				ICommand command = shell.Ui(() => ServiceManager.Commands.FindCommand("ServerEventProfiler", "ProfileServerEvents"));
				shell.Ui(() => ServiceManager.Commands.UpdateCommand(command, old));
				Assert.True(shell.Ui(() => command.Enabled), "A closed connection is not asked yet.");
				shell.Form.BeginInvoke((Action)(() => ServiceManager.Commands.InvokeCommand(command, null)));
				WizardForm form = shell.WaitForForm<WizardForm>();
				Assert.Equal(SqlTraceSR.ServerNotSupportXEvents, shell.WaitFor(() => Find<Label>(form, "lblConnectionError")?.Text is string text && text.Length > 0 ? text : null));
				shell.Ui(() => form.Close());
				shell.WaitUntilClosed(form);
				// The wizard has opened the connection by now, so the command's state for it is
				// worked out and comes out disabled.
				shell.Ui(() => ServiceManager.Commands.UpdateCommand(command, old));
				Assert.False(shell.Ui(() => command.Enabled));
				IDataConnection current = Connect(shell);
				// The connection to the default seed is opened, and the command is enabled for it.
				shell.Ui(() => { current.ConnectionSupport.Open(); ServiceManager.Commands.UpdateCommand(command, current); });
				Assert.True(shell.Ui(() => command.Enabled));
			}
		}

		[Fact]
		public void TheDocumentsToolbarAndContextMenuRunTheTrace()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = Connect(shell);
				ProfilerDocument document = StartTrace(shell);
				Query(connection, "EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'one'");
				shell.WaitFor(() => Rows(shell, document).FirstOrDefault(r => r.EndsWith("|one")));

				// The Profiler toolbar shows while the document is active.
				shell.WaitFor(() => Find<ToolStrip>(shell.Form, "Profiler"));
				Func<string, ToolStripItem> button = name => shell.Ui(() => Find<ToolStrip>(shell.Form, "Profiler").Items[name]);
				// Start is disabled while the trace is running.
				Assert.False(shell.Ui(() => button("StartTrace").Enabled));
				shell.Ui(() => button("AutoScrollWindow").PerformClick());
				// The AutoScrollWindow button switches on the view's AutoScroll.
				Assert.True(shell.Ui(() => View(document).AutoScroll));

				// The context menu extracts the focused event's SQL to a query.
				ContextMenuStrip menu = shell.Ui(() =>
				{
					var grid = Find<GridControl>(View(document));
					((GridView)grid.MainView).FocusedRowHandle = 1;
					return Devart.SytaTor.SqlServer.Trace.ProfilerBootstrap.PopupProvider.CreateMenu(document);
				});
				// Each menu item comes before its own drop-down items.
				Assert.Equal(new[] { "Start Trace", "Stop Trace", "Extract Event Data", "To New SQL &Window", "To &Clipboard", "Select &All", "&Copy", "Copy C&ell" },
					shell.Ui(() => menu.Items.Cast<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.Cast<ToolStripItem>().Prepend(i)).Select(i => i.Text).ToArray()));
				shell.Ui(() => ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items["ExtractEventDataTo"]).DropDownItems["ScriptChangesToQuery"]).PerformClick());
				// The focused event's TextData becomes the text of the only SQL document.
				Assert.Equal("EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'one'", shell.Ui(() => ServiceManager.Documents.Documents.OfType<ISqlDocument>().Single().Text));

				// Stopped from the toolbar, the trace starts again from it.
				shell.Ui(() => ServiceManager.Windows.CreateDocumentWindow(document).Activate());
				shell.Ui(() => button("StopTrace").PerformClick());
				Assert.False(shell.Ui(() => document.IsTraceRunning()));
				shell.Ui(() => button("ClearTraceWindow").PerformClick());
				// After a stop and a clear the table is empty, so the row awaited next can only be
				// from the restarted trace.
				Assert.Empty(Rows(shell, document));
				shell.Ui(() => button("StartTrace").PerformClick());
				Query(connection, "EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'two'");
				Assert.EndsWith("|two", shell.WaitFor(() => Rows(shell, document).FirstOrDefault(r => r.StartsWith("user_event|"))));
			}
		}

		[Fact]
		public void ChangingTheTracesPropertiesRunsTheWizardOnItsSessionAndTheDocumentShowsTheNewOne()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = Connect(shell);
				ProfilerDocument document = StartTrace(shell);
				// The running session's name is kept to compare with the one that replaces it.
				string before = (string)Query(connection, "SELECT name FROM sys.server_event_sessions").Single()[0];

				ICommand change = shell.Ui(() => ServiceManager.Commands.FindCommand("ServerEventProfiler", "ChangeTraceProperties"));
				// The command opens the wizard on the running trace's settings, so the template's
				// event and filter come back as chosen.
				shell.Form.BeginInvoke((Action)(() => ServiceManager.Commands.InvokeCommand(change, null)));
				WizardForm form = WaitForWizard(shell);
				GridControl events = Next(shell, form, "Events");
				Assert.Equal(new[] { "user_event" }, shell.Ui(() => ((IEnumerable<Enums.EventItem>)events.DataSource).Where(e => e.Checked).Select(e => e.SystemName).ToArray()));
				Next(shell, form, "Actions");
				GridControl filters = Next(shell, form, "Filters");
				Assert.Equal("User Event event_id = 82", shell.Ui(() => string.Join(",", ((IEnumerable<Tracing.Filters.FilterPredicate>)filters.DataSource).Select(f => f.Event + " " + f.Source + " " + f.Comparator + " " + f.Pattern))));
				shell.Ui(() => form.FinishButton.PerformClick());
				shell.WaitFor(() => form.IsDisposed ? form : null);

				string after = (string)Query(connection, "SELECT name FROM sys.server_event_sessions").Single()[0];
				// Finishing replaces the session with one under another name. The same document
				// then shows events from the new session.
				Assert.NotEqual(before, after);
				Assert.Same(document, shell.Ui(() => ServiceManager.Documents.Documents.OfType<ProfilerDocument>().Single()));
				Query(connection, "EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'new'");
				shell.WaitFor(() => Rows(shell, document).FirstOrDefault(r => r.EndsWith("|new")));
			}
		}
	}
}
