using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the event profiler, read from the SqlTraceSR resources.
	/// </summary>
	internal static class SqlTraceSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.SqlTraceSR", typeof(SqlTraceSR).Assembly);

		internal static string ToolbarProfiler { get { return ResourceManager.GetString("ToolbarProfiler"); } }
		internal static string ProfileServerEventsCommandText { get { return ResourceManager.GetString("ProfileServerEventsCommandText"); } }
		internal static string ProfileServerEventsCommandDisplayText { get { return ResourceManager.GetString("ProfileServerEventsCommandDisplayText"); } }
	}
}
