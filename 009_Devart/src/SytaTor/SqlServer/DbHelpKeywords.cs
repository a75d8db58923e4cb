/*
 * Holds the help keyword strings for the unit-test results window and for the target, progress and
 * finish pages of three wizards: installing the test framework, installing the sample database and
 * adding a new test.
 */
namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Help keywords of the unit tests' windows and wizard pages.
	/// </summary>
	internal static class DbHelpKeywords
	{
		/// <summary>
		/// These are static readonly fields rather than const, so an assembly that uses them reads
		/// each value at run time instead of having it copied in when it is compiled.
		/// </summary>
		public static readonly string TestResultsWindow = "Devart.SytaTor.UnitTest.TestResults.Window";
		public static readonly string InstallTestFrameworkTargetPage = "Devart.SytaTor.UnitTest.InstallFramework.TargetPage";
		public static readonly string InstallTestFrameworkProgressPage = "Devart.SytaTor.UnitTest.InstallFramework.ProgressPage";
		public static readonly string InstallTestFrameworkFinishPage = "Devart.SytaTor.UnitTest.InstallFramework.FinishPage";
		public static readonly string InstallSampleDatabaseTargetPage = "Devart.SytaTor.UnitTest.InstallSampleDatabase.TargetPage";
		public static readonly string InstallSampleDatabaseProgressPage = "Devart.SytaTor.UnitTest.InstallSampleDatabase.ProgressPage";
		public static readonly string InstallSampleDatabaseFinishPage = "Devart.SytaTor.UnitTest.InstallSampleDatabase.FinishPage";
		public static readonly string NewTestAddTestPage = "Devart.SytaTor.UnitTest.NewTest.AddTestPage";
		public static readonly string NewTestProgressPage = "Devart.SytaTor.UnitTest.NewTest.ProgressPage";
		public static readonly string NewTestFinishPage = "Devart.SytaTor.UnitTest.NewTest.FinishPage";
	}
}
