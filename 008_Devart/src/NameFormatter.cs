using System.Globalization;
using System.Linq;

/// <summary>
/// Turns the names of events, columns and actions into the texts the wizard shows.
/// </summary>
internal class NameFormatter
{
	/// <summary>
	/// Words of the name with capitals: "sql_batch_completed" is "Sql Batch Completed".
	/// </summary>
	public string Format(string name)
	{
		if (string.IsNullOrEmpty(name))
			return name;
		TextInfo text = CultureInfo.InvariantCulture.TextInfo;
		return string.Join(" ", name.Split(new[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries).Select(w => text.ToUpper(w[0]) + w.Substring(1)));
	}

	/// <summary>
	/// The name as the server defines it, for the sources and comparators of filters.
	/// </summary>
	public string FormatAsDefine(string name)
	{
		return name;
	}
}
