/*
 * Helpers for SQL Server unit tests stored as procedures whose names begin with "test": converting
 * between test and procedure names, opening a test's definition in a SQL editor, building its
 * CREATE or ALTER script, and starting test runs or a framework uninstall through the test
 * repository and executor services. Failures are reported to the user with error messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.SqlServer;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.TestSupport.SqlServer.UI.Wizards;
using Devart.Shell;
using Devart.Shell.Wizards;

namespace Devart.SytaTor.TestSupport.SqlServer
{
	internal static class TestUtils
	{
		private const string TestPrefix = "test";

		/// <summary>
		/// The prefix match is ordinal and case-sensitive, so "Test Foo" is not a test, and null or
		/// empty names return false.
		/// </summary>
		private static bool IsTest(string objectName)
		{
			return !String.IsNullOrEmpty(objectName) && objectName.StartsWith(TestPrefix, StringComparison.Ordinal);
		}

		/// <summary>
		/// A non-procedure object named "testFoo" is not treated as a test.
		/// </summary>
		private static bool IsTest(IDbObjectModel procedureModel)
		{
			return procedureModel != null && procedureModel.Type == DbObjectType.Procedure && IsTest(procedureModel.Name);
		}

		/// <summary>
		/// Leading whitespace after the prefix is trimmed, so "test  Foo" gives "Foo".
		/// </summary>
		private static string ExtractTestName(string objectName)
		{
			if (!IsTest(objectName))
				return objectName;
			return objectName.Substring(TestPrefix.Length).TrimStart(null);
		}

		/// <summary>
		/// Unlike the string overload, this one keeps the leading space, so "test Foo" gives "
		/// Foo". Names of non-test objects are returned unchanged.
		/// </summary>
		public static string ExtractTestName(IDbObjectModel procedureModel)
		{
			if (!IsTest(procedureModel))
				return procedureModel.Name;
			return procedureModel.Name.Substring(TestPrefix.Length);
		}

		/// <summary>
		/// "Foo" becomes "test Foo", while "testFoo" stays as it is, so calling this twice adds no
		/// second prefix.
		/// </summary>
		public static string CreateTestName(string modelName)
		{
			if (!IsTest(modelName))
				return TestPrefix + ' ' + modelName;
			return modelName;
		}

		/// <summary>
		/// The test must load before it can be opened. If LoadUp returns false, nothing is opened.
		/// </summary>
		public static async void OpenTest(IDbObjectModel test)
		{
			if (!await ServiceManager.GetService<ITestRepository>().LoadUp(test))
				return;
			IDataConnectionSupport connToSql = ((IServerLocation)test.Location).Connection;
			IIocContainer container = ServiceManager.GetContainer(Constants.SqlProviderId);
			var transformer = container.Resolve<IDbObjectTransformer>();
			IDbObject def = transformer.ToDbObjectFromModel(container, test, connToSql.ServerInformation);
			container.Resolve<IOpenSqlDocumentProvider>().OpenSqlDocument(def, connToSql, test.GetDatabaseName());
		}

		public static string GetTestProcedureScript(bool create, string databaseName, string className, string testName)
		{
			// The format arguments are, in order: the database, CREATE or ALTER, the class, and
			// the test name with the prefix ensured.
			return String.Format(CultureInfo.InvariantCulture, Query.TestProcedure, databaseName, create ? "CREATE" : "ALTER", className, CreateTestName(testName));
		}

		public static async void RunAllTests(IDataConnectionSupport support, string database)
		{
			ServiceManager.StatusBar.SetText(TestSupportSR.RetrievingTests);
			var repo = ServiceManager.GetService<ITestRepository>();
			IList<IDbObjectModel> list = await repo.GetTests(support, database);
			ServiceManager.StatusBar.Clear();
			// A null list means the framework is missing. An empty list is still passed to the
			// executor.
			if (list == null)
			{
				ServiceManager.Messages.ShowError(ServiceManager.MainWindow, TestSupportSR.NoFramework);
				return;
			}
			ServiceManager.GetService<ITestExecutorService>().Start(list);
		}

		public static async void RunTestClass(IDataConnectionSupport support, string database, string testClass)
		{
			var repo = ServiceManager.GetService<ITestRepository>();

			TestDatabaseModel tdb = await repo.GetDatabase(support, database);
			if (tdb != null)
			{
				IList<IDbObjectModel> classes = await repo.GetClasses(support, database);
				// The class name must match exactly, and the match is case-sensitive.
				IDbObjectModel test = classes.FirstOrDefault(f => f.Name == testClass);
				if (test != null)
				{
					IList<IDbObjectModel> list = await repo.GetTests(support, database, testClass);
					ServiceManager.GetService<ITestExecutorService>().Start(list);
					return;
				}
			}
			ServiceManager.Messages.ShowError(ServiceManager.MainWindow, TestSupportSR.NoTestsToRun);
		}

		public static async Task<bool> UninstallFramework(IDataConnectionSupport support, string database)
		{
			var repo = ServiceManager.GetService<ITestRepository>();
			TestDatabaseModel tdb = await repo.GetDatabase(support, database);
			if (tdb == null)
			{
				ServiceManager.Messages.ShowError(null, TestSupportSR.NoFramework);
				return false;
			}
			// The installed framework version appears in the prompt. Declining cancels the
			// uninstall with false.
			if (ServiceManager.Messages.AskQuestion(null, string.Format(TestSupportSR.ConfirmUninstall, tdb.Version)) == false)
				return false;
			var wizard = new UninstallTestFrameworkWizard(support, database);
			var result = wizard.Execute();
			// Returns true only when the wizard ends in the Finish state.
			return result.State == WizardResultState.Finish;
		}
	}
}
