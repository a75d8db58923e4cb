/*
 * Supplies the program's texts: each property looks up, on every read, the SR resource entry whose
 * key equals its own name. The lookup uses the thread's current UI culture and falls back to the
 * neutral resources when that culture lacks the entry.
 */
using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the program, read from the SR resources.
	/// </summary>
	internal static class SR
	{
		/// <summary>
		/// Created once per process from the assembly that holds this class; a key absent from
		/// every resource set yields null, not an exception.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SR", typeof(SR).Assembly);

		/// <summary>
		/// Keys are compared case-sensitively, so a property name and its key string must change
		/// together.
		/// </summary>
		internal static string FindObjectForm_CannotFindObject { get { return ResourceManager.GetString("FindObjectForm_CannotFindObject"); } }
		internal static string FindObjectForm_SearchStated { get { return ResourceManager.GetString("FindObjectForm_SearchStated"); } }
		internal static string FindObjectForm_SearchStatusName { get { return ResourceManager.GetString("FindObjectForm_SearchStatusName"); } }
		internal static string FindObjectForm_SearchStatusSource { get { return ResourceManager.GetString("FindObjectForm_SearchStatusSource"); } }
		internal static string FindObjectForm_SearchStatusData { get { return ResourceManager.GetString("FindObjectForm_SearchStatusData"); } }
		internal static string AskFileOverwrite { get { return ResourceManager.GetString("AskFileOverwrite"); } }
		internal static string ProgressPage_Description { get { return ResourceManager.GetString("ProgressPage_Description"); } }
		internal static string UserAbort { get { return ResourceManager.GetString("UserAbort"); } }
		internal static string DestinationControl_Connection { get { return ResourceManager.GetString("DestinationControl_Connection"); } }
		internal static string FinishPage_Caption { get { return ResourceManager.GetString("FinishPage_Caption"); } }
		internal static string DestinationControl_Database { get { return ResourceManager.GetString("DestinationControl_Database"); } }
		internal static string CreateNewRole { get { return ResourceManager.GetString("CreateNewRole"); } }
		internal static string CreateNewUser { get { return ResourceManager.GetString("CreateNewUser"); } }
	}
}
