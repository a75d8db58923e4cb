/*
 * Wraps a ComparisonPredicate with a formatted display name, returns the wrapped predicate through
 * an explicit cast, and reports its Target column info.
 */
using TraceFilterModels;

namespace Tracing.Comparators
{
    internal class FilterComparator
    {
        private readonly ComparisonPredicate mComparator;
        private readonly string name;

        public FilterComparator(ComparisonPredicate comparator, NameFormatter formatter)
        {
            Devart.Guard.ArgumentNotNull(comparator, "comparator");

            this.mComparator = comparator;
            this.name = formatter.FormatAsDefine(comparator.Name);
        }

        public string Name
        {
            get { return this.name; }
        }

        public override string ToString()
        {
            return this.Name;
        }

        public static explicit operator ComparisonPredicate(FilterComparator comparator)
        {
            return comparator.mComparator;
        }

        /// <summary>
        /// Returns true exactly when GetColumnInfo would return a non-null value, so callers can
        /// test before reading.
        /// </summary>
        public bool HasColumnInfo()
        {
            return mComparator.Target != null;
        }

        public Sources.ColumnInfo GetColumnInfo()
        {
            return mComparator.Target;
        }
    }
}
