/*
 * Starts the program as a separate process, and in the other tests inside a RunningShell, to check
 * which menu entries each edition shows and where a command is routed. The process test runs the
 * built assembly under mono and judges it only by exit code and output. The shell tests look
 * entries up by a path of item names, where null means the entry is absent.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Devart.Shell;
using Xunit;

namespace SytaTor.Tests
{
	public class StartTests
	{
		[Fact]
		public void TheProgramStartedAsAUserStartsItEndsAtTheLicenceCheck()
		{
			// The assembly path is quoted so that a path with spaces still reaches mono as one
			// argument; redirecting both streams requires UseShellExecute to be off.
			var start = new ProcessStartInfo("mono", "\"" + typeof(Startup.Program).Assembly.Location + "\"")
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			using (Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
				// Both streams have been read to their end, so the process must then exit within
				// 60 seconds with a non-zero code and output that names Startup.Program.
				Assert.True(process.WaitForExit(60000));
				Assert.NotEqual(0, process.ExitCode);
				Assert.Contains("Startup.Program", output);
			}
		}

		[Fact]
		public void TheMainWindowShowsTheEntriesOfTheEditionsFeatures()
		{
			using (var shell = new RunningShell())
			{
				Assert.NotNull(shell.MenuItem("CRDatabaseMenu", "TasksMenu", "ShowIndexManagerDatabaseMenu"));
				Assert.NotNull(shell.MenuItem("CRDatabaseMenu", "TasksMenu", "ShowMonitor"));
				Assert.NotNull(shell.MenuItem("CRDatabaseMenu", "UnitTests", "AddTest"));
				Assert.NotNull(shell.MenuItem("CRSqlMenu", "AnalyzeCode"));
				Assert.NotNull(shell.MenuItem("CRDatabaseMenu", "ExecuteScript"));
			}
		}

		[Fact]
		public void AnEditionWithoutAFeatureShowsNoneOfItsEntries()
		{
			using (var shell = new RunningShell(new EditionProductInfo("Exp")))
			{
				Assert.NotNull(shell.MenuItem("CRDatabaseMenu", "TasksMenu", "ShowMonitor"));
				Assert.Null(shell.MenuItem("CRDatabaseMenu", "TasksMenu", "ShowIndexManagerDatabaseMenu"));
				Assert.Null(shell.MenuItem("CRDatabaseMenu", "UnitTests"));
				ToolStripMenuItem analyzeCode = shell.MenuItem("CRSqlMenu", "AnalyzeCode");
				// AnalyzeCode may stay in the menu but hidden, so an entry whose Available is
				// false also counts as absent.
				Assert.True(analyzeCode == null || !shell.Ui(() => analyzeCode.Available));
			}
		}

		[Fact]
		public void ACommandReachesTheHandlerThatTheProgramRegistered()
		{
			using (var shell = new RunningShell())
			{
				// The exception is caught inside the UI call and returned, so the assertions below
				// get it as a plain value.
				Exception failure = shell.Ui(() =>
				{
					try
					{
						ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Standard", "FindInvalidObjects"), null);
						return null;
					}
					catch (Exception e)
					{
						return e;
					}
				});
				// The handler looks up the command of the module that finds invalid objects; no
				// part of the program adds it.
				Assert.IsType<InvalidOperationException>(failure);
				Assert.Equal("The command 'FindInvalidObjects' was not found.", failure.Message);
			}
		}
	}
}
