using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the index manager, read from the SqlIndexManagerSR resources.
	/// </summary>
	internal static class SqlIndexManagerSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.SqlIndexManagerSR", typeof(SqlIndexManagerSR).Assembly);

		internal static string ManageIndexFragmentationCommandText { get { return ResourceManager.GetString("ManageIndexFragmentationCommandText"); } }
		internal static string ManageIndexFragmentationCommandDescription { get { return ResourceManager.GetString("ManageIndexFragmentationCommandDescription"); } }
	}
}
