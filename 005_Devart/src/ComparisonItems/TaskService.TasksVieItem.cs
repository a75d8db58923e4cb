namespace ComparisonItems
{
    using System;

    /// <summary>
    /// Defines a wrapper for a <see cref="ISynchronizationObject"/>
    /// </summary>
    internal interface IComparisonItem
    {
        /// <summary>
        /// Gets parent <see cref="ComparisonItem"/> object.
        /// </summary>
        ComparisonItem Item { get; }

        /// <summary>
        /// Gets value indicqating whether the wrapper is checked.
        /// </summary>
        bool Checked { get; set; }

        /// <summary>
        /// Gets type name of the wrapped <see cref="ISynchronizationObject"/>.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Gets name of the wrapped <see cref="ISynchronizationObject"/>.
        /// </summary>
        string ObjectName { get; }

        /// <summary>
        /// Gets owner name of the wrapped <see cref="ISynchronizationObject"/>.
        /// </summary>
        string Owner { get; }

        /// <summary>
        /// Gets the change type of wrapped <see cref="ISynchronizationObject"/>.
        /// </summary>
        string ChangeType { get; }

        /// <summary>
        /// Gets the time date when the object was changed.
        /// </summary>
        string LastChanged { get; }
    }
}
