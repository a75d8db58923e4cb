using System.Linq;
using System.Reflection;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.SytaTor;
using Devart.SytaTor.Shell.StartPage.Model;
using Xunit;

namespace SytaTor.Tests
{
	public class StartPageTests
	{
		/// <summary>The model of the start page, which the program shows at its start.</summary>
		internal static StudioStartPageModel Model(RunningShell shell)
		{
			return shell.Ui(() =>
			{
				IToolWindow window = ServiceManager.Windows.FindToolWindow(ToolWindows.StartPage);
				Assert.True(window.Visible);
				return (StudioStartPageModel)typeof(StartPage.StartPageWindow).GetField("model", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window.Control);
			});
		}

		[Fact]
		public void TheStartPageOpensAtStartAndItsLinksRunTheirCommands()
		{
			using (var shell = new RunningShell())
			{
				StudioStartPageModel model = Model(shell);
				// WPF doesn't load here: the page says so in the Output pane and goes on.
				Assert.Contains(string.Format(StudioSR.StartPageViewError, "").Trim(), shell.Ui(() => ServiceManager.Output.Text));
				Assert.Equal(new[] { StudioSR.StartPageTasksCaption, StudioSR.StartPageDevOpsCaption }, model.Pages.Select(p => p.Key));

				// No part of the program adds the monitor's command, so the link runs the
				// new-query command instead, as RunNamedCommand does for a missing command.
				shell.Ui(() => model.FindLink("liMonitor").Execute());
				Assert.Single(shell.Ui(() => ServiceManager.Documents.Documents.OfType<ISqlDocument>().ToList()));

				string url = null;
				System.EventHandler<LinkEventArgs> open = (s, e) => { url = e.Url; e.Handled = true; };
				MiscUtils.LinkOpening += open;
				try
				{
					shell.Ui(() => model.FindLink("liJenkins").Execute());
				}
				finally
				{
					MiscUtils.LinkOpening -= open;
				}
				Assert.Equal("https://plugins.jenkins.io/sytator-devops-automation-for-sqlserver", url);
			}
		}

		[Fact]
		public void ALinkWhoseFeatureTheEditionLacksShowsItsEditionLabelAndRunsNothing()
		{
			using (var shell = new RunningShell(new EditionProductInfo("Std")))
			{
				StudioStartPageModel model = Model(shell);
				CommandLinkModel link = model.FindLink("liManageIndexFragmentation");
				Assert.Equal("Pro - Ent", link.EditionLabel);
				Assert.Null(model.FindLink("liBackupDatabase").EditionLabel);

				shell.Ui(() => link.Execute());
				Assert.Contains("Pro - Ent", shell.WaitForMessage());
				Assert.Empty(shell.Ui(() => ServiceManager.Documents.Documents.ToList()));
			}
		}
	}
}
