using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts that the program asks the user with, read from the UISR resources.
	/// </summary>
	internal static class UISR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.UISR", typeof(UISR).Assembly);

		internal static string ConnectionIsUsedInDocument { get { return ResourceManager.GetString("ConnectionIsUsedInDocument"); } }
		internal static string ContinueModifyingConnection { get { return ResourceManager.GetString("ContinueModifyingConnection"); } }
		internal static string ContinueRemovingConnection { get { return ResourceManager.GetString("ContinueRemovingConnection"); } }
	}
}
