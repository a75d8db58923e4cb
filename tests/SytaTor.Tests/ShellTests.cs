/*
 * Checks shell-wide behaviour of the running program through RunningShell. It covers the shortcut
 * service's schemes and the menu keys they assign, the Options dialog's grid of defaults and its
 * reset button, and the Window menu's layout reset. Every read of a control or a click goes
 * through shell.Ui. A form that is closed is waited on before the shell is disposed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Studio;
using Xunit;

namespace SytaTor.Tests
{
	public class ShellTests
	{
		[Fact]
		public void AShortcutSchemeAppliesItsShortcuts()
		{
			using (var shell = new RunningShell())
			{
				var shortcuts = ServiceManager.GetService<IShortcutService>();
				Assert.Equal(new[] { "BDS", "OracleSqlDeveloper", "SqlNavigator" }, shortcuts.Schemes);

				// Applying one scheme after another replaces the first scheme's key. ShowStartPage
				// goes from Shift+F12 under BDS to Ctrl+F1 under SqlNavigator.
				shell.Ui(() => shortcuts.ApplyScheme("BDS"));
				Assert.Equal(Keys.Shift | Keys.F12, shell.MenuItem("CRViewMenu", "ShowStartPage").ShortcutKeys);
				shell.Ui(() => shortcuts.ApplyScheme("SqlNavigator"));
				Assert.Equal(Keys.Control | Keys.F1, shell.MenuItem("CRViewMenu", "ShowStartPage").ShortcutKeys);
			}
		}

		[Fact]
		public void TheOptionsPageShowsTheShellsDefaultsAndResetsToThem()
		{
			using (var shell = new RunningShell())
			{
				Form options = shell.OpenOptions();
				// Reads the Value column of the grid row whose first cell equals the name. First
				// throws when no row has that name, so a missing option fails the test there.
				Func<string, string> value = name => shell.Ui(() => ((DataGridView)options.Controls["values"]).Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == name).Cells[1].Value as string);

				Assert.Equal("ShowStartPage", value("StartupAction"));
				Assert.Equal("True", value("DbSelectorEnabled"));
				Assert.Equal("True", value("CheckUpdatesOnStartup"));
				Assert.Equal("True", value("EnableFormSkins"));
				Assert.Equal("False", value("UseEncodingFileDialog"));

				// The product's group sets one more value after the shell's defaults on reset.
				shell.Ui(() => ((Button)options.Controls.Find("reset", true)[0]).PerformClick());
				Assert.Equal("True", value("UseEncodingFileDialog"));
				shell.Ui(() => options.Close());
				shell.WaitUntilClosed(options);
			}
		}

		[Fact]
		public void ResettingTheWindowLayoutReshowsTheStartPage()
		{
			using (var shell = new RunningShell())
			{
				IToolWindow startPage = shell.Ui(() => ServiceManager.Windows.FindToolWindow(Devart.Shell.ToolWindows.StartPage));
				shell.Ui(() => startPage.Hide());
				Assert.False(startPage.Visible);

				shell.Ui(() => shell.MenuItem("CRWindowMenu", "ResetWindowsLayout").PerformClick());
				Assert.True(startPage.Visible);
			}
		}
	}
}
