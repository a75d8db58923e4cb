/*
 * Drives activation and deactivation from the Help menu and from the command line of a running
 * shell. The tests check that activation is refused and that the refusal reaches the user, either
 * as a message or as printed output with an expected exit code. They also check that the
 * licence-guarded checks pass only in a shell started as licensed. Each test starts and disposes
 * its own RunningShell, and RunCommandLine captures the console around one.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.Configuration;
using Devart.SytaTor.Trial;
using Xunit;

namespace SytaTor.Tests
{
	public class ActivationTests
	{
		[Fact]
		public void ActivatingFromTheHelpMenuIsRefusedAndTheUserSeesIt()
		{
			using (var shell = new RunningShell())
			{
				ToolStripMenuItem activate = shell.MenuItem("CRHelpMenu", "Activate");
				// The click is queued with BeginInvoke, so the test thread does not wait for the
				// click to return and can go on to wait for the activation dialog it opens.
				shell.Form.BeginInvoke((Action)activate.PerformClick);
				Form dialog = shell.WaitFor(() => Application.OpenForms.OfType<ActivationDialogs.ActivationDialog>().FirstOrDefault());
				shell.Ui(() =>
				{
					dialog.Controls["tbKey"].Text = "AAAA-BBBB-CCCC-DDDD";
					((Button)dialog.Controls["btnActivate"]).PerformClick();
				});

				string message = shell.WaitForMessage();
				Assert.StartsWith(TrialRes.ErrorControl_lbErrorTitle_Text, message);
				Assert.Contains("ServerActivationFail", message);
			}
		}

		[Fact]
		public void DeactivatingAProductThatIsNotActivatedSaysSo()
		{
			using (var shell = new RunningShell())
			{
				shell.Ui(() => shell.MenuItem("CRHelpMenu", "Deactivate").PerformClick());
				Assert.Equal(TrialRes.DeactivationNotActivated, shell.WaitForMessage());
			}
		}

		[Fact]
		public void TheActivateCommandLineIsRefused()
		{
			string output = RunCommandLine(1, "/activate", "/key:AAAA-BBBB-CCCC-DDDD");
			Assert.Contains(Titles.ActivateApplication, output);
			Assert.Contains(Titles.ErrorActivate, output);
			Assert.DoesNotContain(TrialRes.LicenseInformation_lbInfoLine1_Text, output);
		}

		[Fact]
		public void TheActivateCommandLineWithoutAKeyIsAUsageError()
		{
			string output = RunCommandLine(2, "/activate");
			Assert.Contains(string.Format(ErrorsRes.CmdLineInvalidSwitch, "key"), output);
		}

		[Fact]
		public void TheChecksOfGuardedJobsRefuseUnlessAValidatedLicenceIsInPlace()
		{
			// The same two checks run first in an unlicensed shell, where each must throw
			// LicenseException, and then in a licensed one, where neither may throw.
			foreach (bool licensed in new[] { false, true })
				using (var shell = new RunningShell(licensed: licensed))
				{
					var product = (Devart.SytaTor.ILaysenseInfo)Devart.Shell.ServiceManager.Shell.ProductInfo;
					Action[] checks = { Devart.SytaTor.TrialChecks.Check, () => product.ValidateLaysense(10) };
					foreach (Action check in checks)
					{
						Exception failure = Record.Exception(check);
						if (licensed)
							Assert.Null(failure);
						else
							Assert.IsType<System.ComponentModel.LicenseException>(failure);
					}
				}
		}

		/// <summary>Runs the shell with a command line and returns what it printed.</summary>
		private static string RunCommandLine(int expectedExitCode, params string[] commandLine)
		{
			// The console writers are saved so the finally block restores them even when an
			// assertion fails. Both streams go into one writer, so the returned text holds errors
			// and normal output in the order they were printed.
			TextWriter output = Console.Out, error = Console.Error;
			var printed = new StringWriter();
			Console.SetOut(printed);
			Console.SetError(printed);
			try
			{
				using (var shell = new RunningShell(commandLine: commandLine))
				{
					// With a command line the shell must show no main form and only report an exit
					// code: 1 for a refused activation and 2 for a usage error.
					Assert.Null(shell.Form);
					Assert.Equal(expectedExitCode, shell.ExitCode);
				}
			}
			finally
			{
				Console.SetOut(output);
				Console.SetError(error);
			}
			return printed.ToString();
		}
	}
}
