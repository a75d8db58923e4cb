// Stands in for Devart.Data.SqlServer.SqlType and SqlColumnType: SQL Server's column types, numbered as
// sys.types.system_type_id numbers them (the project casts those numbers to SqlType and back).
using SqlServerStandIn;

namespace Devart.Data.SqlServer
{
    public enum SqlType
    {
        Image = 34, Text = 35, UniqueIdentifier = 36, Date = 40, Time = 41, DateTime2 = 42, DateTimeOffset = 43, TinyInt = 48,
        SmallInt = 52, Int = 56, SmallDateTime = 58, Real = 59, Money = 60, DateTime = 61, Float = 62, Variant = 98, NText = 99,
        Bit = 104, Decimal = 106, Numeric = 108, SmallMoney = 122, BigInt = 127, VarBinary = 165, VarChar = 167, Binary = 173,
        Char = 175, Timestamp = 189, NVarChar = 231, NChar = 239, Udt = 240, Xml = 241
    }

    public static class SqlColumnType
    {
        /// <summary>The type's name as sys.types lists it, e.g. "nvarchar".</summary>
        public static string GetTypeName(SqlType type) => Catalog.TypeName((int)type);
    }
}
