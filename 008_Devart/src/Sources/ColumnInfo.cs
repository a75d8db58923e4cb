using System;
using System.Collections.Generic;
using Devart.Data.SqlServer;
using Devart.SytaTor.SqlServer.Trace.Template;

namespace Sources
{
	/// <summary>
	/// The extended events type of a column, action, source or comparator, e.g. package0.uint64,
	/// with the .NET type its values have.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{packageName}.{Name}")]
	internal class ColumnInfo
	{
		private static readonly Dictionary<string, Type> DataTypes = new Dictionary<string, Type>(StringComparer.Ordinal)
		{
			{ "int8", typeof(sbyte) }, { "int16", typeof(short) }, { "int32", typeof(int) }, { "int64", typeof(long) },
			{ "uint8", typeof(byte) }, { "uint16", typeof(ushort) }, { "uint32", typeof(uint) }, { "uint64", typeof(ulong) },
			{ "float32", typeof(float) }, { "float64", typeof(double) }, { "boolean", typeof(bool) }, { "guid", typeof(Guid) },
			{ "unicode_string", typeof(string) }, { "ansi_string", typeof(string) }, { "xml", typeof(string) },
			{ "binary_data", typeof(byte[]) }
		};

		private readonly string packageName;

		public ColumnInfo(XmlType type)
		{
			Devart.Guard.ArgumentNotNull(type, "type");
			packageName = type.PackageName;
			Name = type.Name;
		}

		/// <summary>
		/// Reads the type_package, type_name and type_description columns.
		/// </summary>
		public ColumnInfo(SqlDataReader reader)
		{
			packageName = reader.GetString("type_package");
			Name = reader.GetString("type_name");
			Description = reader.GetString("type_description");
		}

		public string Name { get; private set; }

		public string Description { get; private set; }

		public string GetPackageName()
		{
			return packageName;
		}

		/// <summary>
		/// The .NET type of the values; null for a type without one, such as a map.
		/// </summary>
		public Type GetDataType()
		{
			Type type;
			return Name != null && DataTypes.TryGetValue(Name, out type) ? type : null;
		}

		/// <summary>
		/// A comparator fits a source of the same type, or of another type of the same kind: any
		/// integer with any integer, any text with any text.
		/// </summary>
		public static bool IsCompatible(ColumnInfo comparator, ColumnInfo source)
		{
			if (comparator == null || source == null)
				return false;
			if (string.Equals(comparator.Name, source.Name, StringComparison.Ordinal))
				return true;
			Type a = comparator.GetDataType(), b = source.GetDataType();
			return a != null && b != null && Kind(a) == Kind(b);
		}

		private static TypeCode Kind(Type type)
		{
			TypeCode code = Type.GetTypeCode(type);
			return code >= TypeCode.SByte && code <= TypeCode.UInt64 ? TypeCode.Int64 : code;
		}
	}
}
