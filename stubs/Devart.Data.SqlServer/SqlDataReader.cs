// Stands in for Devart.Data.SqlServer.SqlDataReader: reads the result sets a command got from the SQL Server
// stand-in, by ordinal or by column name (GetString("column"), GetGuid("column")).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using SqlServerStandIn;

namespace Devart.Data.SqlServer
{
    /// <summary>
    /// Result sets are walked with an index into the list and a row cursor that starts before the
    /// first row. NextResult resets the cursor, and Close also closes the connection when the
    /// command asked for CommandBehavior.CloseConnection.
    /// </summary>
    public class SqlDataReader : DbDataReader
    {
        readonly List<Result> results;
        readonly int affected;
        readonly SqlConnection closeWith;
        int index, row = -1;
        bool closed;

        internal SqlDataReader(List<Result> results, int affected, SqlConnection closeWith)
        {
            this.results = results;
            this.affected = affected;
            this.closeWith = closeWith;
        }

        Result Current => index < results.Count ? results[index] : null;

        public override int Depth => 0;
        public override int FieldCount => Current?.Names.Length ?? 0;
        public override bool HasRows => Current != null && Current.Rows.Count > 0;
        public override bool IsClosed => closed;
        public override int RecordsAffected => affected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override bool Read() => Current != null && ++row < Current.Rows.Count;

        public override bool NextResult()
        {
            row = -1;
            return ++index < results.Count;
        }

        public override void Close()
        {
            closed = true;
            closeWith?.Close();
        }

        public override string GetName(int ordinal) => Current.Names[ordinal];

        public override int GetOrdinal(string name)
        {
            int i = Current == null ? -1 : Array.FindIndex(Current.Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new IndexOutOfRangeException(name);
            return i;
        }

        public override Type GetFieldType(int ordinal) => Current.FieldTypes[ordinal];

        public override string GetDataTypeName(int ordinal)
        {
            if (Current.Types[ordinal].Length > 0) return Catalog.Describe(Current.Types[ordinal]).Name;
            switch (Type.GetTypeCode(Current.FieldTypes[ordinal]))
            {
                case TypeCode.Int32: return "int";
                case TypeCode.Int64: return "bigint";
                case TypeCode.Double: return "float";
                case TypeCode.Boolean: return "bit";
                case TypeCode.Decimal: return "decimal";
                case TypeCode.DateTime: return "datetime";
                case TypeCode.String: return "nvarchar";
                default: return Current.FieldTypes[ordinal] == typeof(Guid) ? "uniqueidentifier" : "varbinary";
            }
        }

        public override object GetValue(int ordinal)
        {
            if (closed || Current == null || row < 0 || row >= Current.Rows.Count) throw new InvalidOperationException("Invalid attempt to read when no data is present.");
            return Current.Rows[row][ordinal];
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override bool IsDBNull(int ordinal) => GetValue(ordinal) is DBNull;

        /// <summary>NULL reads as null; other values as their text.</summary>
        public override string GetString(int ordinal)
        {
            var v = GetValue(ordinal);
            return v is DBNull ? null : v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public string GetString(string name) => GetString(GetOrdinal(name));

        public override Guid GetGuid(int ordinal)
        {
            var v = GetValue(ordinal);
            return v is Guid g ? g : v is byte[] b ? new Guid(b) : new Guid(Convert.ToString(v, CultureInfo.InvariantCulture));
        }

        public Guid GetGuid(string name) => GetGuid(GetOrdinal(name));

        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override char GetChar(int ordinal) => GetString(ordinal)[0];
        public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            var data = (byte[])GetValue(ordinal);
            if (buffer == null) return data.Length;
            int n = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, n);
            return n;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            var data = GetString(ordinal).ToCharArray();
            if (buffer == null) return data.Length;
            int n = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, n);
            return n;
        }

        /// <summary>One row per column: ColumnName, ColumnOrdinal, DataType and ProviderType (the SqlType number).</summary>
        public override DataTable GetSchemaTable()
        {
            var table = new DataTable("SchemaTable");
            table.Columns.Add("ColumnName", typeof(string));
            table.Columns.Add("ColumnOrdinal", typeof(int));
            table.Columns.Add("DataType", typeof(Type));
            table.Columns.Add("ProviderType", typeof(int));
            for (int i = 0; i < FieldCount; i++)
                table.Rows.Add(GetName(i), i, GetFieldType(i), Catalog.Describe(GetDataTypeName(i)).SystemId);
            return table;
        }

        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    }
}
