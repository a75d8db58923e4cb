/*
 * Declares shortcut context names as string constants, each equal to its member name, and a
 * four-member statement-grouping enumeration.
 */
using System;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.Shell
{
  static class ShortcutContexts
  {
    public const string Global = "Global";
    public const string DatabaseExplorer = "DatabaseExplorer";
    public const string SecurityManager = "SecurityManager";
    public const string SessionManager = "SessionManager";
    public const string QueryBuilder = "QueryBuilder";
    public const string Comparison = "Comparison";
    public const string Profiler = "Profiler";
    public const string ObjectViewer = "ObjectViewer";
    public const string TableEditor = "TableEditor";
    public const string IndexEditor = "IndexEditor";
  }
  /// <summary>
  /// Members have no explicit values, so they number from zero in declaration order. None is 0 and
  /// the type's default.
  /// </summary>
  enum SqlProcessStatementOption
  { 
    None,
    BeginGroup,
    EndGroup,
    SeparateGroup
  }
}
