namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Names of the database diagram's toolbar, command group and UI context.
	/// </summary>
	internal sealed class DbDiagramUIConsts
	{
		public string ToolbarDbDiagram { get { return "DbDiagram"; } }

		public string ToolbarDisplayNameDbDiagram { get { return "Database Diagram"; } }

		public string GroupDbDiagram { get { return "DbDiagram"; } }

		public string UIContextDbDiagram { get { return "DbDiagram"; } }
	}
}
