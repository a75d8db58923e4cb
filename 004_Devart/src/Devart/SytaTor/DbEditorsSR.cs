using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the object editors, read from the DbEditorsSR resources.
	/// </summary>
	internal static class DbEditorsSR
	{
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.DbEditorsSR", typeof(DbEditorsSR).Assembly);

		internal static string WithGrantOption { get { return ResourceManager.GetString("WithGrantOption"); } }
	}
}
