using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the monitor, read from the SqlMonitorSR resources.
	/// </summary>
	internal static class SqlMonitorSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.SqlMonitorSR", typeof(SqlMonitorSR).Assembly);

		internal static string StartPageCommandText { get { return ResourceManager.GetString("StartPageCommandText"); } }
		internal static string StartPageCommandDescription { get { return ResourceManager.GetString("StartPageCommandDescription"); } }
	}
}
