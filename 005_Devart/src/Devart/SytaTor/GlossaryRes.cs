using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Common words of the program, read from the GlossaryRes resources.
	/// </summary>
	internal static class GlossaryRes
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.GlossaryRes", typeof(GlossaryRes).Assembly);

		public static string CancelButton { get { return ResourceManager.GetString("CancelButton"); } }
		public static string Design { get { return ResourceManager.GetString("Design"); } }
		public static string OkButton { get { return ResourceManager.GetString("OkButton"); } }
	}
}
