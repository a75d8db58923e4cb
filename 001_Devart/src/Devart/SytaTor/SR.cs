using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the program, read from the SR resources.
	/// </summary>
	internal static class SR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SR", typeof(SR).Assembly);

		internal static string FindObjectForm_CannotFindObject { get { return ResourceManager.GetString("FindObjectForm_CannotFindObject"); } }
		internal static string FindObjectForm_SearchStated { get { return ResourceManager.GetString("FindObjectForm_SearchStated"); } }
		internal static string FindObjectForm_SearchStatusName { get { return ResourceManager.GetString("FindObjectForm_SearchStatusName"); } }
		internal static string FindObjectForm_SearchStatusSource { get { return ResourceManager.GetString("FindObjectForm_SearchStatusSource"); } }
		internal static string FindObjectForm_SearchStatusData { get { return ResourceManager.GetString("FindObjectForm_SearchStatusData"); } }
		internal static string AskFileOverwrite { get { return ResourceManager.GetString("AskFileOverwrite"); } }
	}
}
