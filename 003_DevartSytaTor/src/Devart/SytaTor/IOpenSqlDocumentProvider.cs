using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// Opens SQL text in a new SQL document, for the database of a connection; or an object's script
	/// for editing.
	/// </summary>
	public interface IOpenSqlDocumentProvider
	{
		ISqlDocument OpenSqlDocument(string text, IDataConnectionSupport connection, string database);
		void OpenSqlDocument(IDbObject dbObject, IDataConnectionSupport connection, string database);
	}

	/// <summary>
	/// The shell's plain SQL document holds only its text, so the connection and database are not
	/// kept with it.
	/// </summary>
	internal sealed class OpenSqlDocumentProvider : IOpenSqlDocumentProvider
	{
		public ISqlDocument OpenSqlDocument(string text, IDataConnectionSupport connection, string database)
		{
			return ServiceManager.Documents.NewSqlDocument(null, text);
		}

		/// <summary>The object's editor: the shell's SQL document with its script.</summary>
		public void OpenSqlDocument(IDbObject dbObject, IDataConnectionSupport connection, string database)
		{
			DocumentUtils.EditObject(null, dbObject, false);
		}
	}
}
