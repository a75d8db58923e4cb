using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// The editor factories of the program's documents, by id.
	/// </summary>
	internal static class DocumentFactories
	{
		/// <summary>The editor of SQL Server's objects: their script in the SQL document.</summary>
		public static readonly Guid SqlServerCommonDocumentIdGuid = typeof(ObjectEditorFactory).GUID;
	}
}
