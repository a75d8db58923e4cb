namespace ComparisonItems
{
    using Devart.SytaTor;
    using Devart.SytaTor.Compare;
    using Devart.SytaTor.DbObjects;

    /// <summary>
    /// An object found changed by a refresh: its source and destination sides, as a comparison
    /// matched them, and their state. The side read from the database is the writeable object, the
    /// side read from scripts the read-only one.
    /// </summary>
    internal class ComparisonItem
    {
        private IDbObject source;
        private IDbObject destination;
        private ComparisonState state;
        private readonly bool unchanged;

        public ComparisonItem(IComparisonObject comparisonObject)
            : this(comparisonObject, false)
        {
        }

        /// <summary>An item whose object is the same on both sides and in the base when unchanged is true.</summary>
        public ComparisonItem(IComparisonObject comparisonObject, bool unchanged)
        {
            this.source = comparisonObject.Source;
            this.destination = comparisonObject.Target;
            this.state = comparisonObject.State;
            this.unchanged = unchanged;
        }

        public IDbObject Source()
        {
            return source;
        }

        public IDbObject Destination()
        {
            return destination;
        }

        public ComparisonState GetComparisonState()
        {
            return state;
        }

        /// <summary>True for an object that three-way comparison found the same everywhere.</summary>
        public bool IsUnchanged()
        {
            return unchanged;
        }

        /// <summary>True when the object is gone from the source side.</summary>
        public bool IsDeleted()
        {
            return state == ComparisonState.OnlyInTarget;
        }

        /// <summary>The object of the item, from its source side when it has one.</summary>
        public IDbObject GetDbObject()
        {
            return source ?? destination;
        }

        /// <summary>The side read from the database, or null.</summary>
        public IDbObject GetWriteableObject()
        {
            return source != null && !IsScript(source) ? source : destination != null && !IsScript(destination) ? destination : null;
        }

        /// <summary>The side read from scripts, or null.</summary>
        public IDbObject GetReadOnlyObject()
        {
            return IsScript(source) ? source : IsScript(destination) ? destination : null;
        }

        private static bool IsScript(IDbObject dbObject)
        {
            return dbObject is ScriptDbObject;
        }

        /// <summary>Swaps the sides of the item, so that it goes the other way.</summary>
        public static void Invert(ComparisonItem item)
        {
            IDbObject swap = item.source;
            item.source = item.destination;
            item.destination = swap;
            if (item.state == ComparisonState.OnlyInSource)
                item.state = ComparisonState.OnlyInTarget;
            else if (item.state == ComparisonState.OnlyInTarget)
                item.state = ComparisonState.OnlyInSource;
        }
    }
}
