using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of comparisons, read from the CompareSR resources.
	/// </summary>
	internal static class CompareSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.CompareSR", typeof(CompareSR).Assembly);

		public static string ObjectDoesNotExist { get { return ResourceManager.GetString("ObjectDoesNotExist"); } }
		public static string TooltipProviderCategory { get { return ResourceManager.GetString("TooltipProviderCategory"); } }
		public static string TooltipProviderDatabase { get { return ResourceManager.GetString("TooltipProviderDatabase"); } }
		public static string TooltipProviderServer { get { return ResourceManager.GetString("TooltipProviderServer"); } }
		public static string TooltipProviderVersion { get { return ResourceManager.GetString("TooltipProviderVersion"); } }
	}
}
