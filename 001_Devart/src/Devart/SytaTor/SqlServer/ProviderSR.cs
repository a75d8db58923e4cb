using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the SQL Server provider, read from the ProviderSR resources.
	/// </summary>
	internal static class ProviderSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.ProviderSR", typeof(ProviderSR).Assembly);

		internal static string CopyDatabaseCmdText { get { return ResourceManager.GetString("CopyDatabaseCmdText"); } }
		internal static string CopyDatabaseCmdToolTip { get { return ResourceManager.GetString("CopyDatabaseCmdToolTip"); } }
		internal static string SecurityManagerDetailsFor { get { return ResourceManager.GetString("SecurityManagerDetailsFor"); } }
	}
}
