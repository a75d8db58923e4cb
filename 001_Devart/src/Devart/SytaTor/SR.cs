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
	}
}
