using System;
using Devart;
using Devart.Data.SqlServer;
using Devart.SytaTor.SqlServer.Trace.Template;
using Sources;

/// <summary>
/// An extended events action (a global field collected with each event), as
/// sys.dm_xe_objects lists it or a template names it.
/// </summary>
[System.Diagnostics.DebuggerDisplay("{packageName}.{Name}")]
internal class ActionDefinition
{
	private readonly string packageName;
	private readonly ColumnInfo columnInfo;

	/// <summary>
	/// Reads the module_guid, package, name and description columns and the action's type.
	/// </summary>
	public ActionDefinition(SqlDataReader reader)
	{
		ModuleId = reader.GetString("module_guid");
		packageName = reader.GetString("package");
		Name = reader.GetString("name");
		Description = reader.GetString("description");
		columnInfo = new ColumnInfo(reader);
	}

	/// <summary>
	/// A template's action; its package and name are required.
	/// </summary>
	public ActionDefinition(XmlAction action)
	{
		Guard.ArgumentNotNull(action, "action");
		Guard.ArgumentNotNullOrEmpty(action.PackageName, "action.PackageName");
		Guard.ArgumentNotNullOrEmpty(action.Name, "action.Name");
		ModuleId = action.ModuleId;
		packageName = action.PackageName;
		Name = action.Name;
	}

	public string ModuleId { get; private set; }

	public string Name { get; private set; }

	public string Description { get; private set; }

	/// <summary>
	/// Set when another action of the server has the same package and name.
	/// </summary>
	public bool IsDuplicated { get; set; }

	public string GetPackageName()
	{
		return packageName;
	}

	/// <summary>
	/// The package name, the name under which templates list the action's package.
	/// </summary>
	public string GetDisplayName()
	{
		return packageName;
	}

	public ColumnInfo GetColumnInfo()
	{
		return columnInfo;
	}

	/// <summary>
	/// Two actions are the same when their packages and names match ordinally.
	/// </summary>
	public override bool Equals(object obj)
	{
		var other = obj as ActionDefinition;
		return other != null && string.Equals(packageName, other.packageName, StringComparison.Ordinal)
			&& string.Equals(Name, other.Name, StringComparison.Ordinal);
	}

	public override int GetHashCode()
	{
		return (Name ?? string.Empty).GetHashCode();
	}
}
