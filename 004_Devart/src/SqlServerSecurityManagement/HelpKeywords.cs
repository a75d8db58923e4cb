namespace SqlServerSecurityManagement
{
  /// <summary>The help keywords of the Security Manager's window.</summary>
  internal static class HelpKeywords
  {
    /// <summary>The manager's window shares its topic with the database security page.</summary>
    public static readonly string SecurityManager = global::HelpKeywords.HelpKeywordRegistry.SqlDatabaseSecurityPageName;
  }
}
