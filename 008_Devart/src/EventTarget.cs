using Devart.Data.SqlServer;

/// <summary>
/// A target of extended events, e.g. package0.event_file, as sys.dm_xe_objects lists it.
/// </summary>
[System.Diagnostics.DebuggerDisplay("{PackageName}.{Name}")]
internal class EventTarget
{
	public EventTarget(SqlDataReader reader)
	{
		ModuleId = reader.GetString("module_guid");
		PackageName = reader.GetString("package");
		Name = reader.GetString("name");
	}

	public string ModuleId { get; private set; }

	public string PackageName { get; private set; }

	public string Name { get; private set; }
}
