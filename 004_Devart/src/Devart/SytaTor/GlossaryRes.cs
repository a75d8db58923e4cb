using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Common words of the program, read from the GlossaryRes resources.
	/// </summary>
	internal static class GlossaryRes
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.GlossaryRes", typeof(GlossaryRes).Assembly);

		internal static string Database { get { return ResourceManager.GetString("Database"); } }
		internal static string Name { get { return ResourceManager.GetString("Name"); } }
		internal static string User { get { return ResourceManager.GetString("User"); } }
	}
}
