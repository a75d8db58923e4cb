using System.Text;
using Devart.SytaTor.SqlServer.Trace.Filter;
using TraceFilterModels;
using TraceFilterSources;

namespace Devart.SytaTor.SqlServer.Trace
{
  /// <summary>
  /// A condition of an event's predicate as the server takes it: a source (a column of the event or
  /// a global predicate source), a comparator and a value.
  /// </summary>
  internal class FilterPredicate : IPredicateDeclaration
  {
    public FilterPredicate(ColumnDefinition source, ComparisonPredicate comparator, PredicatePattern value)
      : this((IPredicateDeclaration)source, comparator, value)
    {
    }

    public FilterPredicate(SourcePredicate source, ComparisonPredicate comparator, PredicatePattern value)
      : this((IPredicateDeclaration)source, comparator, value)
    {
    }

    private FilterPredicate(IPredicateDeclaration source, ComparisonPredicate comparator, PredicatePattern value)
    {
      Guard.ArgumentNotNull(source, "source");
      Guard.ArgumentNotNull(comparator, "comparator");
      Guard.ArgumentNotNull(value, "value");
      Source = source;
      Comparator = comparator;
      Value = value;
    }

    public IPredicateDeclaration Source { get; private set; }

    public ComparisonPredicate Comparator { get; private set; }

    public PredicatePattern Value { get; private set; }

    void IPredicateDeclaration.ToString(StringBuilder builder)
    {
      Comparator.AppendComparison(builder, Source, Value);
    }
  }
}
