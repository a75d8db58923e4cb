namespace Devart.SytaTor
{
	/// <summary>
	/// Names of the product's features and command groups.
	/// </summary>
	public static class EntityNames
	{
		/// <summary>The feature that brings the database explorer.</summary>
		public const string Service_ExplorerService = "DatabaseExplorer";
		/// <summary>The command group of the commands that make new documents.</summary>
		public const string CmdGrp_GuidProjectNew = "GuidProjectNew";
	}
}
