/*
 * Declares twenty-four string constants naming option groups. The early values equal their names.
 * The SQL-related names use shorter forms, so their values differ, and lookups must use the value.
 */
namespace Devart.Shell
{
  internal static class OptionGroups
  {
    public const string Shell = "Shell";
    public const string Smtp = "Smtp";
    public const string RestoreDocuments = "RestoreDocuments";
    public const string DbExplorer = "DbExplorer";
    public const string DdlGlobal = "DdlGlobal";
    public const string Document = "Document";
    public const string SchemaCompareDocument = "SchemaCompareDocument";
    public const string DataComparisonCommon = "DataComparisonCommon";
    public const string Diagramming = "Diagramming";
    public const string DbEditor = "DbEditor";
    public const string ObjectViewer = "ObjectViewer";
    public const string MasterDetail = "MasterDetail";
    public const string ProfilerPageSettings = "ProfilerPageSettings";
    /// <summary>
    /// From here on, most values insert Server after Sql; for example, SqlSchemaComparison yields
    /// "SqlServerSchemaComparison".
    /// </summary>
    public const string SqlSchemaComparison = "SqlServerSchemaComparison";
    public const string SqlDataComparison = "SqlServerDataComparison";
    public const string SqlDataSynchronization = "SqlServerDataSynchronization";
    public const string SqlDataGenerationSync = "SqlServerDataGenerationSync";
    public const string SqlSchemaSynchronization = "SqlServerSchemaSynchronization";
    public const string SqlSchemaCompareDocument = "SqlServerSchemaCompareDocument";
    public const string SqlDataCompareDocument = "SqlServerDataCompareDocument";
    /// <summary>
    /// This one goes the other way: the name has Server, but the value "SqlProfiler" does not.
    /// </summary>
    public const string SqlServerProfiler = "SqlProfiler";
    public const string SqlServerGenerateScriptsWizard = "SqlServerGenerateScriptsWizard";
    public const string SqlServerOptions = "SqlServerOptions";
    /// <summary>
    /// The value drops the trailing Options word, giving "SqlServerQueryExecution".
    /// </summary>
    public const string SqlServerQueryExecutionOptions = "SqlServerQueryExecution";
  }
}
