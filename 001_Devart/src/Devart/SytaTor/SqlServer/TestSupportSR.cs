/*
 * Turns each text of the unit-test feature into a static property that reads the string stored
 * under its own name from the TestSupportSR resources of this assembly. All properties share one
 * ResourceManager and look the text up again on every read, so the result follows the current UI
 * culture at that moment. A key absent from the resources gives null, while a base name that
 * matches no embedded resource makes every read throw MissingManifestResourceException.
 */
using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the unit tests, read from the TestSupportSR resources.
	/// </summary>
	internal static class TestSupportSR
	{
		/// <summary>
		/// Created once, on the class's first use, and shared by every property. The base name is
		/// the embedded resource's full name including its namespace, and the assembly is the one
		/// this class lives in, so the texts have to ship inside it or in its satellite assemblies.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.TestSupportSR", typeof(TestSupportSR).Assembly);

		/// <summary>
		/// The string literal, not the property name, is the key: a property can be renamed freely,
		/// but editing the literal detaches it from its entry and makes it return null.
		/// </summary>
		internal static string UnitTests { get { return ResourceManager.GetString("UnitTests"); } }
		/// <summary>
		/// No text is cached here: GetString runs on every read and relies on the manager's
		/// per-culture cache, so a change of UI culture between two reads changes the text
		/// returned.
		/// </summary>
		internal static string StartPageUnitTestsCmd { get { return ResourceManager.GetString("StartPageUnitTestsCmd"); } }
		internal static string StartPageUnitTestsDesc { get { return ResourceManager.GetString("StartPageUnitTestsDesc"); } }
		internal static string AddNewTestCaption { get { return ResourceManager.GetString("AddNewTestCaption"); } }
		internal static string AddTestAction { get { return ResourceManager.GetString("AddTestAction"); } }
		internal static string AddTestPage { get { return ResourceManager.GetString("AddTestPage"); } }
		internal static string AddTestPageDescription { get { return ResourceManager.GetString("AddTestPageDescription"); } }
		/// <summary>
		/// Keys with an underscore, like this one and AddTestPage_TestName, are single flat names;
		/// the underscore has no meaning to the lookup.
		/// </summary>
		internal static string AddTestPage_ClassName { get { return ResourceManager.GetString("AddTestPage_ClassName"); } }
		internal static string AddTestPage_TestName { get { return ResourceManager.GetString("AddTestPage_TestName"); } }
		internal static string AddTestProgressPage { get { return ResourceManager.GetString("AddTestProgressPage"); } }
		internal static string AddTestProgressPageDescription { get { return ResourceManager.GetString("AddTestProgressPageDescription"); } }
		/// <summary>
		/// AskInstallFramework and AskUpdateFramework are two distinct keys, and neither falls back
		/// to the other when one is absent.
		/// </summary>
		internal static string AskInstallFramework { get { return ResourceManager.GetString("AskInstallFramework"); } }
		internal static string AskUpdateFramework { get { return ResourceManager.GetString("AskUpdateFramework"); } }
		internal static string CheckFrameworkMessage { get { return ResourceManager.GetString("CheckFrameworkMessage"); } }
		internal static string ConfirmUninstall { get { return ResourceManager.GetString("ConfirmUninstall"); } }
		internal static string CreateTestFailed { get { return ResourceManager.GetString("CreateTestFailed"); } }
		internal static string CreateTestFailedDescription { get { return ResourceManager.GetString("CreateTestFailedDescription"); } }
		/// <summary>
		/// The key is spelled Succeded, as in CreateTestSuccededDescription,
		/// InstallTestFrameworkSucceded and StatusSucceded. The literal has to match the resource
		/// entry letter for letter, because the manager's IgnoreCase is left false.
		/// </summary>
		internal static string CreateTestSucceded { get { return ResourceManager.GetString("CreateTestSucceded"); } }
		internal static string CreateTestSuccededDescription { get { return ResourceManager.GetString("CreateTestSuccededDescription"); } }
		internal static string CreatingTestClassMessage { get { return ResourceManager.GetString("CreatingTestClassMessage"); } }
		internal static string CreatingTestMessage { get { return ResourceManager.GetString("CreatingTestMessage"); } }
		internal static string ExecutionIsBusy { get { return ResourceManager.GetString("ExecutionIsBusy"); } }
		internal static string FrameworkAlreadyInstalled { get { return ResourceManager.GetString("FrameworkAlreadyInstalled"); } }
		internal static string FrameworkUninstalled { get { return ResourceManager.GetString("FrameworkUninstalled"); } }
		internal static string InstallProgressPage { get { return ResourceManager.GetString("InstallProgressPage"); } }
		internal static string InstallProgressPageDescription { get { return ResourceManager.GetString("InstallProgressPageDescription"); } }
		internal static string InstallSampleDatabase { get { return ResourceManager.GetString("InstallSampleDatabase"); } }
		internal static string InstallSampleDatabaseCaption { get { return ResourceManager.GetString("InstallSampleDatabaseCaption"); } }
		internal static string InstallSampleDatabaseDescription { get { return ResourceManager.GetString("InstallSampleDatabaseDescription"); } }
		internal static string InstallSampleDatabaseFailed { get { return ResourceManager.GetString("InstallSampleDatabaseFailed"); } }
		internal static string InstallSampleDatabaseProgress { get { return ResourceManager.GetString("InstallSampleDatabaseProgress"); } }
		internal static string InstallSampleDatabaseProgressDescription { get { return ResourceManager.GetString("InstallSampleDatabaseProgressDescription"); } }
		internal static string InstallTestFramework { get { return ResourceManager.GetString("InstallTestFramework"); } }
		internal static string InstallTestFrameworkAction { get { return ResourceManager.GetString("InstallTestFrameworkAction"); } }
		internal static string InstallTestFrameworkCaption { get { return ResourceManager.GetString("InstallTestFrameworkCaption"); } }
		internal static string InstallTestFrameworkDescription { get { return ResourceManager.GetString("InstallTestFrameworkDescription"); } }
		internal static string InstallTestFrameworkFailed { get { return ResourceManager.GetString("InstallTestFrameworkFailed"); } }
		internal static string InstallTestFrameworkFailedDescription { get { return ResourceManager.GetString("InstallTestFrameworkFailedDescription"); } }
		internal static string InstallTestFrameworkSucceded { get { return ResourceManager.GetString("InstallTestFrameworkSucceded"); } }
		internal static string InstallingSampleDatabase { get { return ResourceManager.GetString("InstallingSampleDatabase"); } }
		internal static string InstallingTestFramework { get { return ResourceManager.GetString("InstallingTestFramework"); } }
		internal static string NoFramework { get { return ResourceManager.GetString("NoFramework"); } }
		internal static string NoTestsToRun { get { return ResourceManager.GetString("NoTestsToRun"); } }
		internal static string RetrievingTests { get { return ResourceManager.GetString("RetrievingTests"); } }
		internal static string SampleDatabaseInstalled { get { return ResourceManager.GetString("SampleDatabaseInstalled"); } }
		internal static string SampleDatabaseInstalledDescription { get { return ResourceManager.GetString("SampleDatabaseInstalledDescription"); } }
		/// <summary>
		/// The seven Status texts are separate lookups; nothing in this class maps a run state to
		/// one of them.
		/// </summary>
		internal static string StatusAborted { get { return ResourceManager.GetString("StatusAborted"); } }
		internal static string StatusError { get { return ResourceManager.GetString("StatusError"); } }
		internal static string StatusExecuting { get { return ResourceManager.GetString("StatusExecuting"); } }
		internal static string StatusFailed { get { return ResourceManager.GetString("StatusFailed"); } }
		internal static string StatusNotExecuted { get { return ResourceManager.GetString("StatusNotExecuted"); } }
		internal static string StatusPending { get { return ResourceManager.GetString("StatusPending"); } }
		internal static string StatusSucceded { get { return ResourceManager.GetString("StatusSucceded"); } }
		internal static string TargetPage { get { return ResourceManager.GetString("TargetPage"); } }
		internal static string TargetPageDescription { get { return ResourceManager.GetString("TargetPageDescription"); } }
		/// <summary>
		/// Returned exactly as stored; any placeholders in the text are left for the caller to
		/// fill.
		/// </summary>
		internal static string TestResultsSummary { get { return ResourceManager.GetString("TestResultsSummary"); } }
		internal static string UninstallFailed { get { return ResourceManager.GetString("UninstallFailed"); } }
		internal static string UninstallTestFrameworkAction { get { return ResourceManager.GetString("UninstallTestFrameworkAction"); } }
		internal static string UninstallTestFrameworkCaption { get { return ResourceManager.GetString("UninstallTestFrameworkCaption"); } }
		internal static string UninstallingTestFramework { get { return ResourceManager.GetString("UninstallingTestFramework"); } }
		internal static string UninstallingTestFrameworkDescription { get { return ResourceManager.GetString("UninstallingTestFrameworkDescription"); } }
		/// <summary>
		/// A new text needs both an entry under the same name in the TestSupportSR resources and a
		/// property here that passes that name.
		/// </summary>
		internal static string VersionConflict { get { return ResourceManager.GetString("VersionConflict"); } }
	}
}
