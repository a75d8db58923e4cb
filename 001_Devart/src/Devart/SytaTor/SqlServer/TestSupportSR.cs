using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the unit tests, read from the TestSupportSR resources.
	/// </summary>
	internal static class TestSupportSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.TestSupportSR", typeof(TestSupportSR).Assembly);

		internal static string UnitTests { get { return ResourceManager.GetString("UnitTests"); } }
		internal static string StartPageUnitTestsCmd { get { return ResourceManager.GetString("StartPageUnitTestsCmd"); } }
		internal static string StartPageUnitTestsDesc { get { return ResourceManager.GetString("StartPageUnitTestsDesc"); } }
	}
}
