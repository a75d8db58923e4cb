namespace DataSourceTypes
{
    /// <summary>
    /// Kinds of source control objects.
    /// </summary>
    internal enum SourceObjectKind
    {
        /// <summary>
        /// Values are explicit and start at zero, so Database is the default.
        /// </summary>
        Database = 0,
        DatabaseFolder = 1,
        SourceFolder = 2,
        None = 3,
    }
}
