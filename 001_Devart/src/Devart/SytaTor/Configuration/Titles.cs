/*
 * Gives the command-line operations their texts: each property looks up, on every read, the
 * resource entry whose key equals the property's own name, in the current UI culture.
 */
using System.Resources;

namespace Devart.SytaTor.Configuration
{
	/// <summary>
	/// Titles of the command-line operations, read from the Titles resources.
	/// </summary>
	internal static class Titles
	{
		/// <summary>
		/// If a key is missing from the resources, GetString returns null.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.Configuration.Titles", typeof(Titles).Assembly);

		internal static string ActivateApplication { get { return ResourceManager.GetString("ActivateApplication"); } }
		internal static string ActicationKey { get { return ResourceManager.GetString("ActicationKey"); } }
		internal static string ActivationSample { get { return ResourceManager.GetString("ActivationSample"); } }
		internal static string ErrorActivate { get { return ResourceManager.GetString("ErrorActivate"); } }
		internal static string ActivateSuccess { get { return ResourceManager.GetString("ActivateSuccess"); } }
	}
}
