/*
 * Looks up by name the SQL Server object texts in the
 * Devart.SytaTor.DbObjects.SqlServer.DbObjectSqlSR resources. Each property reads the
 * ResourceManager on every access, in the current UI culture, and a name missing there yields
 * null.
 */
using System.Resources;

namespace Devart.SytaTor.DbObjects.SqlServer
{
	/// <summary>
	/// Texts of the SQL Server objects, read from the DbObjectSqlSR resources.
	/// </summary>
	internal static class DbObjectSqlSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.DbObjects.SqlServer.DbObjectSqlSR", typeof(DbObjectSqlSR).Assembly);

		internal static string Programmability { get { return ResourceManager.GetString("Programmability"); } }
		internal static string ServiceBroker { get { return ResourceManager.GetString("ServiceBroker"); } }
		internal static string Storage { get { return ResourceManager.GetString("Storage"); } }
		internal static string SecurityObjects { get { return ResourceManager.GetString("SecurityObjects"); } }
		internal static string CategoryGeneral { get { return ResourceManager.GetString("CategoryGeneral"); } }
	}
}
