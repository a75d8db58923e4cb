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
using Devart.SytaTor.SqlServer.Trace.UI;
using Devart.SytaTor.SqlServer.Trace.Views;
using Xunit;

namespace SytaTor.Tests
{
	public class ProfilerTests
	{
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

		/// <summary>A server seeded with the script (and the extended events), made the current connection.</summary>
		internal static IDataConnection Connect(RunningShell shell, string script = "")
		{
			string file = Path.Combine(shell.ConfigFolder, "seed.sql");
			File.WriteAllText(file, Seed + script);
			return shell.Ui(() =>
			{
				IDataConnection connection = SytaTorUtils.CreateConnection(Constants.SqlProviderId, Guid.Empty, "Events", null,
					"Data Source=profiler-" + Guid.NewGuid().ToString("N") + ";Seed Script=" + file, null, ConnectionCreationOptions.None, false);
				ServiceManager.GetService<IExplorerService>().CurrentConnection = connection;
				return connection;
			});
		}

		internal static T Find<T>(Control root, string name = null) where T : Control
		{
			return root is T && (name == null || root.Name == name) ? (T)root : root.Controls.Cast<Control>().Select(c => Find<T>(c, name)).FirstOrDefault(c => c != null);
		}

		/// <summary>Opens the wizard from the start page's Profile Server Events link and waits for its General page.</summary>
		internal static WizardForm OpenWizard(RunningShell shell)
		{
			CommandLinkModel link = shell.Ui(() => ((StudioStartPageModel)typeof(StartPage.StartPageWindow).GetField("model", BindingFlags.NonPublic | BindingFlags.Instance)
				.GetValue(ServiceManager.Windows.FindToolWindow(ToolWindows.StartPage).Control)).FindLink("liProfileServerEvents"));
			shell.Form.BeginInvoke((Action)(() => link.Execute()));
			System.Threading.Thread.Sleep(5000);
			File.WriteAllText("/tmp/dbg.txt", shell.Ui(() => string.Join("\n", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Text)) + "\nMSG:" + string.Join("\n", shell.Messages) + "\nOUT:" + ServiceManager.Output.Text));
			WizardForm form = shell.WaitFor(() => Application.OpenForms.OfType<WizardForm>().FirstOrDefault());
			File.AppendAllText("/tmp/dbg.txt", shell.Ui(() => "\nNEXT:" + form.NextButton.Enabled + " items:" + Find<ComboBox>(form, "cbTemplate")?.Items.Count + " conn:" + ((IDataConnection)Find<ComboBox>(form, "cbConnection")?.SelectedItem)?.ConnectionSupport.IsOpen + ((IDataConnection)Find<ComboBox>(form, "cbConnection")?.SelectedItem)?.ConnectionSupport.ServerInformation.ServerVersionNumber + " enabled:" + Find<GeneralView>(form).Enabled + " wait:" + Find<GeneralView>(form).WaitControl.Visible + " err:" + Find<Label>(form, "lblConnectionError")?.Text + Find<Label>(form, "lblTraceFileError")?.Text));
			shell.WaitFor(() => Find<ComboBox>(form, "cbTemplate")?.Items.Count > 0 && form.NextButton.Enabled ? form : null);
			return form;
		}

		/// <summary>Clicks Next and waits until the page's view is ready: its grid bound and the wizard's buttons open.</summary>
		internal static GridControl Next(RunningShell shell, WizardForm form, string page)
		{
			shell.Ui(() => form.NextButton.PerformClick());
			return shell.WaitFor(() =>
			{
				var wizard = (Wizard)typeof(WizardForm).GetField("wizard", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				GridControl grid = wizard.CurrentPageId == page ? Find<GridControl>(wizard.CurrentPage) : null;
				return grid != null && grid.DataSource != null && wizard.CurrentPage.Enabled && (form.NextButton.Enabled || form.FinishButton.Enabled) ? grid : null;
			});
		}

		[Fact]
		public void Debug()
		{
			using (var shell = new RunningShell(licensed: true))
			{
				IDataConnection connection = Connect(shell);
				WizardForm form = OpenWizard(shell);
				shell.Ui(() => { var cb = Find<ComboBox>(form, "cbTemplate"); cb.SelectedItem = cb.Items.Cast<object>().First(t => t.ToString() == "User Events"); });
				GridControl events = Next(shell, form, "Events");
				File.WriteAllText("/tmp/dbg.txt", shell.Ui(() => string.Join(",", ((IEnumerable<Enums.EventItem>)events.DataSource).Select(e => e.SystemName + "=" + e.Checked))));
				GridControl actions = Next(shell, form, "Actions");
				File.AppendAllText("/tmp/dbg.txt", shell.Ui(() => "\nA:" + string.Join(",", ((IEnumerable<ActionMenus.ActionMenuItem>)actions.DataSource).Select(e => e.GetActionName() + "=" + e.Checked))));
				GridControl filters = Next(shell, form, "Filters");
				File.AppendAllText("/tmp/dbg.txt", shell.Ui(() => "\nF:" + string.Join(",", ((IEnumerable<Tracing.Filters.FilterPredicate>)filters.DataSource).Select(e => e.Event + " " + e.Source + " " + e.Comparator + " " + e.Pattern + " " + e.IsValid()))));
				GridControl columns = Next(shell, form, "Columns");
				File.AppendAllText("/tmp/dbg.txt", shell.Ui(() => "\nC:" + string.Join(",", Find<ColumnsView>(form).Controls.Count)));
				shell.Ui(() => form.FinishButton.PerformClick());
				ProfilerDocument document = shell.WaitFor(() => ServiceManager.Documents.Documents.OfType<ProfilerDocument>().FirstOrDefault(d => d.Window != null));
				File.AppendAllText("/tmp/dbg.txt", "\nMSG:" + string.Join("|", shell.Messages));
				string dataSource = shell.Ui(() => new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connection.ConnectionSupport.ConnectionString }["Data Source"].ToString());
				using (var server = new Devart.Data.SqlServer.SqlConnection("Data Source=" + dataSource))
				{
					server.Open();
					var cmd = server.CreateCommand();
					cmd.CommandText = "SELECT e.name, e.package, e.predicate, (SELECT COUNT(*) FROM sys.server_event_session_actions a WHERE a.event_session_id = e.event_session_id AND a.event_id = e.event_id) FROM sys.server_event_session_events e";
					using (var r = cmd.ExecuteReader())
						while (r.Read()) File.AppendAllText("/tmp/dbg.txt", "\nE:" + r.GetValue(0) + "|" + r.GetValue(1) + "|" + r.GetValue(2) + "|" + r.GetValue(3));
					cmd.CommandText = "EXEC sp_trace_generate_event @eventid = 82, @userinfo = N'hello'";
					cmd.ExecuteNonQuery();
				}
				System.Threading.Thread.Sleep(2000);
				File.AppendAllText("/tmp/dbg.txt", shell.Ui(() => "\nROWS:" + string.Join("|", document.View.Table.Rows.Cast<DataRow>().Select(r => string.Join(";", r.ItemArray)))));
			}
		}
	}
}
