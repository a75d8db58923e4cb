/*
 * Exposes the display texts of the unit-test windows and wizard pages as static properties: the
 * add-test page, the connection error box, the sample database target page, the test results
 * control and the test manager control. Every property looks its text up in one ResourceManager
 * that the whole class shares. The key it uses is the same as the property's own name. A text is
 * fetched anew on each read, in the current UI culture, and no property keeps state of its own.
 */
using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the unit tests' windows and wizard pages, read from the TestSupportRes resources.
	/// </summary>
	internal static class TestSupportRes
	{
		/// <summary>
		/// The base name must equal the manifest name of the embedded resources in this class's own
		/// assembly. If no resources match it, the first GetString throws
		/// MissingManifestResourceException instead of returning null. The manager is created once,
		/// with the class, and caches the resource set it loads for each culture.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("SytaTor.SqlServer.TestSupportRes", typeof(TestSupportRes).Assembly);

		/// <summary>
		/// Each property passes its own name as the key. A key missing from every culture's
		/// resources gives null, so renaming only the property or only the key yields null text
		/// without an error. A lookup falls back from the current UI culture through its parent
		/// cultures to the neutral resources.
		/// </summary>
		internal static string AddTestPage_gcConnection_Text { get { return ResourceManager.GetString("AddTestPage_gcConnection_Text"); } }
		internal static string AddTestPage_gcTest_Text { get { return ResourceManager.GetString("AddTestPage_gcTest_Text"); } }
		internal static string AddTestPage_lbClassName_Text { get { return ResourceManager.GetString("AddTestPage_lbClassName_Text"); } }
		internal static string AddTestPage_lbTestName_Text { get { return ResourceManager.GetString("AddTestPage_lbTestName_Text"); } }
		internal static string ConnectionErrorBox_lbError_Text { get { return ResourceManager.GetString("ConnectionErrorBox_lbError_Text"); } }
		internal static string InstallSampleDatabaseTargetPage_lbDatabase_Text { get { return ResourceManager.GetString("InstallSampleDatabaseTargetPage_lbDatabase_Text"); } }
		internal static string TestResultsControl_Caption { get { return ResourceManager.GetString("TestResultsControl_Caption"); } }
		internal static string TestResultsControl_btOpenTest_Caption { get { return ResourceManager.GetString("TestResultsControl_btOpenTest_Caption"); } }
		internal static string TestResultsControl_btRunAllTests_Caption { get { return ResourceManager.GetString("TestResultsControl_btRunAllTests_Caption"); } }
		internal static string TestResultsControl_btRunAllTests_Hint { get { return ResourceManager.GetString("TestResultsControl_btRunAllTests_Hint"); } }
		internal static string TestResultsControl_btRunCheckedTests_Caption { get { return ResourceManager.GetString("TestResultsControl_btRunCheckedTests_Caption"); } }
		internal static string TestResultsControl_btRunCheckedTests_Description { get { return ResourceManager.GetString("TestResultsControl_btRunCheckedTests_Description"); } }
		internal static string TestResultsControl_btRunCheckedTests_Hint { get { return ResourceManager.GetString("TestResultsControl_btRunCheckedTests_Hint"); } }
		internal static string TestResultsControl_btRunSelected_Caption { get { return ResourceManager.GetString("TestResultsControl_btRunSelected_Caption"); } }
		internal static string TestResultsControl_btStopTests_Caption { get { return ResourceManager.GetString("TestResultsControl_btStopTests_Caption"); } }
		internal static string TestResultsControl_btStopTests_Hint { get { return ResourceManager.GetString("TestResultsControl_btStopTests_Hint"); } }
		internal static string TestResultsControl_classColumn_Caption { get { return ResourceManager.GetString("TestResultsControl_classColumn_Caption"); } }
		internal static string TestResultsControl_errorColumn_Caption { get { return ResourceManager.GetString("TestResultsControl_errorColumn_Caption"); } }
		internal static string TestResultsControl_nameColumn_Caption { get { return ResourceManager.GetString("TestResultsControl_nameColumn_Caption"); } }
		internal static string TestResultsControl_riCheckEdit_Caption { get { return ResourceManager.GetString("TestResultsControl_riCheckEdit_Caption"); } }
		internal static string TestResultsControl_statusColumn_Caption { get { return ResourceManager.GetString("TestResultsControl_statusColumn_Caption"); } }
		internal static string TestResultsControl_toolBar_Text { get { return ResourceManager.GetString("TestResultsControl_toolBar_Text"); } }
		internal static string TestResultsControl_toolTipTitleItem1_Text { get { return ResourceManager.GetString("TestResultsControl_toolTipTitleItem1_Text"); } }
		/// <summary>
		/// From here on, the keys name commands of the test manager control rather than parts of a
		/// control. They are looked up the same way as the keys above.
		/// </summary>
		internal static string TestManagerControl_Caption { get { return ResourceManager.GetString("TestManagerControl_Caption"); } }
		internal static string TestManagerControl_Refresh { get { return ResourceManager.GetString("TestManagerControl_Refresh"); } }
		internal static string TestManagerControl_AddTest { get { return ResourceManager.GetString("TestManagerControl_AddTest"); } }
		internal static string TestManagerControl_Run { get { return ResourceManager.GetString("TestManagerControl_Run"); } }
		internal static string TestManagerControl_RunTest { get { return ResourceManager.GetString("TestManagerControl_RunTest"); } }
		internal static string TestManagerControl_RunTestClass { get { return ResourceManager.GetString("TestManagerControl_RunTestClass"); } }
		internal static string TestManagerControl_RunAllTests { get { return ResourceManager.GetString("TestManagerControl_RunAllTests"); } }
		internal static string TestManagerControl_Uninstall { get { return ResourceManager.GetString("TestManagerControl_Uninstall"); } }
	}
}
