/*
 * Identifies a column by its raw name and carries a display Name and optional column info used to
 * choose a data type. Equality is an ordinal match on the raw name, both between keys and against
 * an EventColumnModel, whose GetColumnName supplies the name compared.
 */
using System;
using Devart;
using EventColumns;
using Sources;

namespace Models
{
    internal class ColumnKey
    {
        private readonly string value;
        private readonly ColumnInfo columnInfo;

        /// <summary>
        /// This form leaves columnInfo null, so GetDataType reports string for these keys.
        /// </summary>
        public ColumnKey(string val, NameFormatter formatter)
        {
            Guard.ArgumentNotNullOrEmpty(val, "name");
            Guard.ArgumentNotNull(formatter, "formatter");

            value = val;
            Name = formatter.Format(value);
        }

        public ColumnKey(string val, string displayName, ColumnInfo info)
        {
            Guard.ArgumentNotNullOrEmpty(val, "name");
            Guard.ArgumentNotNull(displayName, "displayName");

            value = val;
            Name = displayName;
            columnInfo = info;
        }

        public static bool operator ==(EventColumnModel a, ColumnKey b)
        {
            // Two nulls compare equal, and one null against a value compares unequal.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }

            return string.Equals(a.GetColumnName(), b.value, StringComparison.Ordinal);
        }

        public static bool operator !=(EventColumnModel a, ColumnKey b)
        {
            return !(a == b);
        }

        public string Name { get; private set; }

        public string GetName()
        {
            return value;
        }

        public ColumnInfo GetColumnType()
        {
            return columnInfo;
        }

        public Type GetDataType()
        {
            // A missing column info and a null type from it both fall back to string, so callers
            // always receive a non-null Type.
            if (columnInfo == null)
            {
                return typeof(string);
            }

            var type = columnInfo.GetDataType();
            if (type == null)
            {
                return typeof(string);
            }

            return type;
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            var model = obj as EventColumnModel;
            if (model == null)
            {
                var other = obj as ColumnKey;
                if (ReferenceEquals(other, null))
                {
                    return false;
                }

                return string.Equals(other.value, value, StringComparison.Ordinal);
            }

            // A model argument goes through the operator above, so the result is true when
            // model.GetColumnName() ordinally matches this key's raw name.
            return model == this;
        }

        public override int GetHashCode()
        {
            // Hashes only the raw name, in line with the ordinal name comparison between keys.
            return value.GetHashCode();
        }
    }
}
