using System.Resources;

namespace Devart.SytaTor.Configuration
{
	/// <summary>
	/// Errors of the command line, read from the ErrorsRes resources.
	/// </summary>
	internal static class ErrorsRes
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.Configuration.ErrorsRes", typeof(ErrorsRes).Assembly);

		internal static string CmdLineInvalidSwitch { get { return ResourceManager.GetString("CmdLineInvalidSwitch"); } }
	}
}
