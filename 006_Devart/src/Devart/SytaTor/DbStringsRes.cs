/*
 * Looks up texts about database objects by name in the Devart.SytaTor.DbStringsRes resources. Each
 * getter asks the ResourceManager on every read, in the current UI culture, and a missing name
 * gives null.
 */
using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts about database objects, read from the DbStringsRes resources; ObjectType_&lt;type&gt; names a type.
	/// </summary>
	internal static class DbStringsRes
	{
		/// <summary>
		/// This manager is internal rather than private, unlike in the other resource classes here.
		/// That lets code elsewhere in the assembly look up names built at run time, such as the
		/// ObjectType_ names, which have no property.
		/// </summary>
		internal static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.DbStringsRes", typeof(DbStringsRes).Assembly);

		internal static string ConfirmDeleteObjects { get { return ResourceManager.GetString("ConfirmDeleteObjects"); } }
		internal static string ConfirmDropObject { get { return ResourceManager.GetString("ConfirmDropObject"); } }
		internal static string FindInDbExplorerCmdTooltip { get { return ResourceManager.GetString("FindInDbExplorerCmdTooltip"); } }
		internal static string FindInObjectExplorerCmdTooltip { get { return ResourceManager.GetString("FindInObjectExplorerCmdTooltip"); } }
		internal static string ButtonEdit_Hint { get { return ResourceManager.GetString("ButtonEdit_Hint"); } }
		internal static string AbortWizard { get { return ResourceManager.GetString("AbortWizard"); } }
		internal static string FinishPage_Description { get { return ResourceManager.GetString("FinishPage_Description"); } }
		internal static string ObjectsNumber { get { return ResourceManager.GetString("ObjectsNumber"); } }
		internal static string SecurityManager { get { return ResourceManager.GetString("SecurityManager"); } }
		internal static string UserDetails { get { return ResourceManager.GetString("UserDetails"); } }
	}
}
