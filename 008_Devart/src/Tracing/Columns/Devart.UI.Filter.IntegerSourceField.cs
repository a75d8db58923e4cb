/*
 * Wraps either a SourcePredicate or a ColumnDefinition behind one object with a display name
 * produced by the NameFormatter. Explicit casts recover the wrapped object, giving null when it is
 * the other kind. ToColumnInfo resolves column info from whichever kind is held.
 */
using TraceFilterSources;

namespace Tracing.Columns
{
    internal class FilterColumn
    {
        /// <summary>
        /// Holds a SourcePredicate or a ColumnDefinition, depending on which constructor ran; the
        /// casts and ToColumnInfo test its runtime type.
        /// </summary>
        private readonly object columns;
        private readonly string name;

        public FilterColumn(SourcePredicate column, NameFormatter formatter)
        {
            Devart.Guard.ArgumentNotNull(column, "source");
            Devart.Guard.ArgumentNotNull(formatter, "formatter");

            this.columns = column;
            this.name = formatter.FormatAsDefine(column.Name);
        }

        public FilterColumn(ColumnDefinition column, NameFormatter formatter)
        {
            Devart.Guard.ArgumentNotNull(column, "column");
            Devart.Guard.ArgumentNotNull(formatter, "formatter");

            this.columns = column;
            this.name = formatter.FormatAsDefine(column.Name);
        }

        public string Name
        {
            get { return this.name; }
        }

        public override string ToString()
        {
            return this.Name;
        }

        public static explicit operator ColumnDefinition(FilterColumn field)
        {
            if (field == null)
                return null;

            return field.columns as ColumnDefinition;
        }

        public static explicit operator SourcePredicate(FilterColumn field)
        {
            if (field == null)
                return null;

            return field.columns as SourcePredicate;
        }

        public Sources.ColumnInfo ToColumnInfo()
        {
            // ColumnDefinition is checked first. A SourcePredicate yields its Target, and any
            // other content yields null.
            var column = columns as ColumnDefinition;
            if (column == null)
            {
                SourcePredicate source = columns as SourcePredicate;
                if (source == null)
                    return null;

                return source.Target;
            }

            return column.GetColumnInfo();
        }
    }
}
