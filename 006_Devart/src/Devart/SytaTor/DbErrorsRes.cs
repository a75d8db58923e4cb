/*
 * Looks up error texts about database objects by name in the Devart.SytaTor.DbErrorsRes resources,
 * on every read and in the current UI culture; a missing name gives null.
 */
using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Error texts about database objects, read from the DbErrorsRes resources.
	/// </summary>
	internal static class DbErrorsRes
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.DbErrorsRes", typeof(DbErrorsRes).Assembly);

		internal static string ObjectNotExists { get { return ResourceManager.GetString("ObjectNotExists"); } }
		internal static string CannotNavigateToDbObject { get { return ResourceManager.GetString("CannotNavigateToDbObject"); } }
		internal static string CannotDropObject { get { return ResourceManager.GetString("CannotDropObject"); } }
		internal static string ErrorNoUserPassword { get { return ResourceManager.GetString("ErrorNoUserPassword"); } }
	}
}
