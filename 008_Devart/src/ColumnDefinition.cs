using System;
using System.Text;
using Devart;
using Devart.Data.SqlServer;
using Devart.SytaTor.SqlServer.Trace.Filter;
using Devart.SytaTor.SqlServer.Trace.Template;
using Sources;

/// <summary>
/// A column of an event, as sys.dm_xe_object_columns lists it or a template names it; in a
/// predicate it stands for the event's value of the column.
/// </summary>
[System.Diagnostics.DebuggerDisplay("{eventName}.{Name}")]
internal class ColumnDefinition : IPredicateDeclaration
{
	private readonly Guid packageId;
	private readonly string eventName;
	private readonly string columnType;
	private readonly ColumnInfo columnInfo;

	/// <summary>
	/// Reads the name, object_name, object_package_guid, column_type and description columns and
	/// the column's type.
	/// </summary>
	public ColumnDefinition(SqlDataReader reader)
	{
		Name = reader.GetString("name");
		eventName = reader.GetString("object_name");
		packageId = reader.GetGuid("object_package_guid");
		columnType = reader.GetString("column_type");
		Description = reader.GetString("description");
		columnInfo = new ColumnInfo(reader);
	}

	public ColumnDefinition(XmlEventColumn column)
	{
		Guard.ArgumentNotNull(column, "column");
		Guard.ArgumentNotNullOrEmpty(column.Name, "column.Name");
		Name = column.Name;
		eventName = column.EventName;
		packageId = column.PackageId;
		columnType = column.UsageMethod;
		if (column.Type != null)
			columnInfo = new ColumnInfo(column.Type);
	}

	public string Name { get; private set; }

	public string Description { get; private set; }

	public ColumnInfo GetColumnInfo()
	{
		return columnInfo;
	}

	/// <summary>
	/// "data" for a value the event carries, "customizable" for one set in the session,
	/// "readonly" for a constant of the event.
	/// </summary>
	public string GetColumnType()
	{
		return columnType;
	}

	/// <summary>
	/// How the column is used: its column type, as templates keep it.
	/// </summary>
	public string GetUsageMethod()
	{
		return columnType;
	}

	public Guid GetPackageId()
	{
		return packageId;
	}

	public string GetEventName()
	{
		return eventName;
	}

	void IPredicateDeclaration.ToString(StringBuilder builder)
	{
		builder.Append(Name);
	}
}
