/*
 * Lists fixed GUIDs that name modules such as the SQL provider, schema and data compare, object
 * explorer, SQL tools and database sync.
 */
namespace ModuleIdentifiers
{
	#region Namespaces

	using System;

	#endregion

	internal static class ModuleIds
	{
		/// <summary>
		/// Written without braces; the Guid constructor parses both forms to the same value.
		/// </summary>
		public static readonly Guid ModuleIdSqlProvider = new Guid("EE080012-CD49-43C9-8C94-A8FAFAA1525E");
		public static readonly Guid ModuleIdSchemaCompare = new Guid("{2991ACCE-39DD-4AD4-825A-30FFE1445E16}");
		public static readonly Guid ModuleIdDataCompare = new Guid("AA8AFE9C-7D62-4564-B477-C12E62E0F440");
		public static readonly Guid ModuleIdObjectExplorer = new Guid("{3E02AA62-F0E5-43bf-AE87-C70419725A15}");
		public static readonly Guid ModuleIdSqlTools = new Guid("{DCD37A10-0BC0-4470-A0E4-E88FF5B7C8B8}");
		public static readonly Guid ModuleIdDatabaseSync = new Guid("{7F1883C8-BB38-429D-BF8A-14694BDE3794}");
	}
}
