/*
 * Drives the SQL Server service from the client side against a live program. Each test starts a
 * RunningShell, and most seed a server with ObjectSearchTests.Seed. The client-side
 * SqlServerSytaTorService then makes the call, and the tests read either its returned result or
 * the shell's own state through shell.Ui. Four cases are checked: a parameterised command that
 * returns rows and an output parameter, opening an object in the editor, the Output line when the
 * listening address is taken, and the error a client gets when nothing answers.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Devart.Data.SqlServer;
using Devart.Shell;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Wcf;
using Devart.SytaTor.Wcf.SqlServer;
using Xunit;

namespace SytaTor.Tests
{
	public class ServiceTests
	{
		[Fact]
		public void AClientRunsAParameterisedCommandInTheRunningProgram()
		{
			using (var shell = new RunningShell())
			{
				// One batch does two things: it returns the names of Berlin customers as rows and
				// fills @count through the output parameter. With the seed this gives Alice and
				// Carol, and a count of 2.
				CommandResult result = new SqlServerSytaTorService().ExecuteCommand(shell.SeededServer(ObjectSearchTests.Seed),
					"SELECT Name FROM dbo.Customers WHERE City = @city ORDER BY Name; SELECT @count = COUNT(*) FROM dbo.Customers WHERE City = @city",
					new[]
					{
						new CommandParameter { Name = "@city", Type = (int)SqlType.NVarChar, Value = "Berlin" },
						new CommandParameter { Name = "@count", Type = (int)SqlType.Int, Direction = ParameterDirection.Output }
					});

				Assert.Equal(new[] { "Alice", "Carol" }, result.Rows.Select(r => (string)r[0]));
				Assert.Equal(new[] { (int)SqlType.NVarChar, (int)SqlType.Int }, result.Parameters.Select(p => p.Type));
				Assert.Equal(2, Convert.ToInt32(result.Parameters[1].Value));
			}
		}

		[Fact]
		public void AClientOpensAnObjectInTheRunningProgramsEditor()
		{
			using (var shell = new RunningShell())
			{
				new SqlServerSytaTorService().OpenObject(shell.SeededServer(ObjectSearchTests.Seed), "Procedure", "[Shop].[dbo].[ListCustomers]");

				// The editor document is found by the object's full name with ".sql" appended.
				var document = shell.Ui(() => ServiceManager.Documents.FindDocument("[Shop].[dbo].[ListCustomers].sql") as ISqlDocument);
				Assert.Contains("SELECT Name FROM dbo.Customers", shell.Ui(() => document.Text));
			}
		}

		[Fact]
		public void WhenTheAddressIsTakenTheProgramSaysSoOnALineOfItsOwn()
		{
			using (var shell = new RunningShell())
			{
				shell.Ui(() => SqlServerWcfService.Instance.Open(SqlServerSytaTorService.Url));

				string output = shell.Ui(() => ServiceManager.Output.Text);
				Assert.Contains(SqlServerSytaTorService.Url + ": ", output);
				Assert.EndsWith(Environment.NewLine, output);
			}
		}

		[Fact]
		public void WhenNothingAnswersTheClientStartsTheProgramAndReportsThatItEndedWithoutAnswering()
		{
			// No RunningShell exists here, and the data source names no server. Record.Exception
			// keeps the thrown error so its message can be checked.
			Exception error = Record.Exception(() => new SqlServerSytaTorService().ExecuteCommand("Data Source=none", "SELECT 1", null));

			Assert.Contains("sytatorsql.exe did not answer at " + SqlServerSytaTorService.Url + "; it ended with exit code", error.Message);
		}
	}
}
