using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Sources;
using TraceFilterModels;
using TraceFilterSources;
using Tracing.Operators;

namespace Devart.SytaTor.SqlServer.Trace.Filter
{
  /// <summary>
  /// A piece of an event's predicate: a condition, an operator, a source or a value, written in
  /// the syntax of CREATE EVENT SESSION.
  /// </summary>
  internal interface IPredicateDeclaration
  {
    void ToString(StringBuilder builder);
  }

  public enum PredicateOperatorName
  {
    Not,
    And,
    AndNot,
    Or,
    OrNot
  }

  /// <summary>
  /// An operator between the conditions of a predicate, written as "AND", "OR NOT" and so on.
  /// </summary>
  internal class LogicalOperator : IPredicateDeclaration
  {
    private readonly PredicateOperatorName name;

    public LogicalOperator(PredicateOperatorName name)
    {
      this.name = name;
    }

    public static explicit operator PredicateOperatorName(LogicalOperator op)
    {
      return op.name;
    }

    public override string ToString()
    {
      return new PredicateOperator(name).ToString();
    }

    void IPredicateDeclaration.ToString(StringBuilder builder)
    {
      builder.Append(ToString());
    }
  }

  /// <summary>
  /// The value a condition compares with: a number for a numeric type, or for a typeless source
  /// when the text is a whole number; otherwise a unicode string literal.
  /// </summary>
  internal class PredicatePattern : IPredicateDeclaration
  {
    public PredicatePattern(string value, ColumnInfo type)
    {
      Guard.ArgumentNotNull(value, "value");
      Value = value;
      Type = type;
    }

    public string Value { get; private set; }

    public ColumnInfo Type { get; private set; }

    void IPredicateDeclaration.ToString(StringBuilder builder)
    {
      Type dataType = Type == null ? null : Type.GetDataType();
      long number;
      bool numeric = dataType == null ? long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
        : dataType.IsPrimitive && dataType != typeof(bool);
      if (numeric)
        builder.Append('(').Append(Value).Append(')');
      else
        builder.Append("N'").Append(Value.Replace("'", "''")).Append('\'');
    }
  }

  /// <summary>
  /// The predicate of one event: conditions and the operators between them, in order.
  /// </summary>
  internal class DefaultEventFilter : IEnumerable<IPredicateDeclaration>, IPredicateDeclaration
  {
    private readonly List<IPredicateDeclaration> items = new List<IPredicateDeclaration>();

    public void AddOperator(PredicateOperatorName name)
    {
      items.Add(new LogicalOperator(name));
    }

    public void AddPredicate(FilterPredicate predicate)
    {
      Guard.ArgumentNotNull(predicate, "predicate");
      items.Add(predicate);
    }

    public void AddColumnPredicate(ColumnDefinition column, ComparisonPredicate comparator, string pattern)
    {
      AddPredicate(new FilterPredicate(column, comparator, new PredicatePattern(pattern, column.GetColumnInfo())));
    }

    public void AddSourcePredicate(SourcePredicate source, ComparisonPredicate comparator, string pattern)
    {
      AddPredicate(new FilterPredicate(source, comparator, new PredicatePattern(pattern, source.Target)));
    }

    public void ClearPredicates()
    {
      items.Clear();
    }

    public int Count
    {
      get { return items.Count; }
    }

    public IEnumerator<IPredicateDeclaration> GetEnumerator()
    {
      return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// Writes the pieces separated by spaces, e.g. "NOT (a = (1)) AND (b = N'x')".
    /// </summary>
    public void ToString(StringBuilder builder)
    {
      for (int i = 0; i < items.Count; i++)
      {
        if (i > 0)
          builder.Append(' ');
        bool condition = !(items[i] is LogicalOperator);
        if (condition)
          builder.Append('(');
        items[i].ToString(builder);
        if (condition)
          builder.Append(')');
      }
    }

    public override string ToString()
    {
      var builder = new StringBuilder();
      ToString(builder);
      return builder.ToString();
    }
  }
}
