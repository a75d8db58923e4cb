using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ActivityUi;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SourceControlUi;
using SourceControlUi3;
using SytaTorDocumentView;
using Xunit;

namespace SytaTor.Tests
{
	public class SourceControlTests
	{
		private const string Seed = @"CREATE DATABASE Shop;
GO
USE Shop;
GO
CREATE TABLE dbo.Customers (CustomerId INT NOT NULL, Name NVARCHAR(100) NOT NULL);
GO
CREATE PROCEDURE dbo.ListCustomers
AS
SELECT Name FROM dbo.Customers;
GO";

		/// <summary>Adds the connection "Shop" to a server seeded with the script and makes it the current one.</summary>
		private static IDataConnection Connect(RunningShell shell)
		{
			string script = Path.Combine(shell.ConfigFolder, "seed.sql");
			File.WriteAllText(script, Seed);
			return shell.Ui(() =>
			{
				IDataConnection connection = SytaTorUtils.CreateConnection(Constants.SqlProviderId, Guid.Empty, "Shop", null,
					"Data Source=sc-" + Guid.NewGuid().ToString("N") + ";Initial Catalog=Shop;Seed Script=" + script, null, ConnectionCreationOptions.None, true);
				ServiceManager.Container.Resolve<IExplorerService>().CurrentConnection = connection;
				return connection;
			});
		}

		private static T Find<T>(Control root, string name = null) where T : Control
		{
			return root is T && (name == null || root.Name == name) ? (T)root : root.Controls.Cast<Control>().Select(c => Find<T>(c, name)).FirstOrDefault(c => c != null);
		}

		private static T WaitForForm<T>(RunningShell shell) where T : Form
		{
			return shell.WaitFor(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible));
		}

		/// <summary>Runs on the shell's thread without waiting (for what opens a modal dialog).</summary>
		private static void Post(RunningShell shell, Action action)
		{
			shell.Form.BeginInvoke(action);
		}

		/// <summary>Database > Link Database to Source Control: the Shop database to a new working-folder repository.</summary>
		private static string Link(RunningShell shell, string repositoryFolder)
		{
			Post(shell, () => shell.MenuItem("CRDatabaseMenu", "LinkDatabaseMenu").PerformClick());
			WizardForm wizard = WaitForForm<WizardForm>(shell);
			ImageComboBoxWithActiveItem selector = shell.WaitFor(() => Find<ImageComboBoxWithActiveItem>(wizard, "versionControlSelectorControl"));
			shell.Ui(() => Find<DatabaseComboBox>(wizard).Text = "Shop");
			Trace(shell, "db " + shell.Ui(() => { var w = (SourceControl.LinkWizard.LinkWizard2)typeof(WizardForm).GetField("wizard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(wizard); return w.ViewModel.Database + " bindings " + Find<DatabaseComboBox>(wizard).DataBindings.Count; }));
			Post(shell, () => selector.PressButton(ButtonPredefines.Plus));
			Trace(shell, "plus");
			RepositoryEditorForm editor = WaitForForm<RepositoryEditorForm>(shell);
			Trace(shell, "editor");
			shell.Ui(() =>
			{
				Find<TextEdit>(editor, "edName").Text = "Repo";
				Find<TextEdit>(editor, "edRepositoryFolder").Text = repositoryFolder;
				Find<SimpleButton>(editor, "btOk").PerformClick();
			});
			string message = shell.WaitFor(() => Application.OpenForms.OfType<RepositoryEditorForm>().Any() ? null : "closed");
			Trace(shell, "closed " + shell.Ui(() => { var w = (SourceControl.LinkWizard.LinkWizard2)typeof(WizardForm).GetField("wizard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(wizard); return wizard.NextButton.Enabled + " " + wizard.NextButton.Visible + " vm:" + (w == null ? "?" : w.ViewModel.ConnectionName + "/" + w.ViewModel.Database + "/" + w.ViewModel.RepositoryViewModel + "/" + w.ViewModel.GetDbEngineType()); }));
			Post(shell, () => wizard.NextButton.PerformClick());
			try { shell.WaitFor(() => wizard.IsDisposed || Find<Label>(wizard, "summary") != null && Find<Label>(wizard, "summary").Visible ? "done" : null); }
			catch (TimeoutException) { Trace(shell, "page " + shell.Ui(() => Find<Label>(wizard, "title").Text + " / " + string.Join(",", Find<Panel>(wizard, "body").Controls.Cast<Control>().Select(c => c.GetType().Name + ":" + string.Join(";", Controls(c)))))); throw; }
			Post(shell, () => { if (!wizard.IsDisposed) ((Button)wizard.CancelButton).PerformClick(); });
			return message;
		}

		private static ActivityView ActivityView(RunningShell shell, string moniker)
		{
			return shell.WaitFor(() =>
			{
				var document = (SourceControlDocument)ServiceManager.Documents.FindDocument(moniker);
				return document == null ? null : (ActivityView)((IDocumentHost)document.Views["Design"].Control).GetViewControl(typeof(ActivityView));
			});
		}

		/// <summary>Waits until the Output pane tells that the count-th job of the action has ended; its line.</summary>
		private static string WaitForJob(RunningShell shell, string action, int count = 1)
		{
			return shell.WaitFor(() =>
			{
				string[] ends = ServiceManager.Output.Text.Split('\n').Where(l => l.Contains(": " + action + " ") && !l.Contains(" started")).ToArray();
				return ends.Length >= count ? ends[count - 1].Trim() : null;
			});
		}

		/// <summary>The rows of one of the lists of the view.</summary>
		private static List<string> Rows(RunningShell shell, ActivityView view, Func<SourceControlCommandTarget, System.Collections.IEnumerable> list)
		{
			return shell.Ui(() => list(view.GetPresenter()).Cast<ComparisonItemRow>().Select(r => r.Type + " " + r.Owner + "." + r.ObjectName + " " + r.ChangeType).OrderBy(r => r).ToList());
		}

		private static IEnumerable<string> Controls(Control c)
		{
			return new[] { c.Name + "=" + c.Text }.Concat(c.Controls.Cast<Control>().SelectMany(Controls));
		}

		private static void Trace(RunningShell shell, string stage)
		{
			lock (shell.Messages)
				File.AppendAllText("/tmp/sc_trace.txt", stage + ": " + string.Join(" | ", shell.Messages) + Environment.NewLine);
		}

		[Fact]
		public void ALinkedDatabaseOpensItsDocumentWhoseRefreshListsItsObjectsAsLocalChanges()
		{
			using (var shell = new RunningShell())
			{
				Connect(shell);
				string repository = Path.Combine(shell.ConfigFolder, "repository");
				Link(shell, repository);
				ActivityView view = ActivityView(shell, "Source Control: Shop(Shop)");
				Assert.EndsWith("Refresh done", WaitForJob(shell, "Refresh"));
				Assert.Equal(new[] { "Procedure dbo.ListCustomers Add", "Table dbo.Customers Add" }, Rows(shell, view, p => p.GetCommitItems()));
				Assert.Empty(Rows(shell, view, p => p.GetLatestItems()));
				Assert.Empty(Rows(shell, view, p => p.GetConflictItems()));
				IDatabaseToVersionControlLink link = ServiceManager.Container.Resolve<ISourceControlService>().Links.Single();
				Assert.Equal("Shop", link.Database);
				Assert.True(Directory.Exists(Path.Combine(repository, ".revisions")));
			}
		}
	}
}
