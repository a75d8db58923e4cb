/*
 * Runs as a parse-tree listener over T-SQL predicates and reports the pattern of a LIKE whose
 * second expression is a string constant.
 */
using Antlr4.Runtime.Tree;

namespace Devart.SytaTor.CodeAnalysis.SqlServer
{
    /// <summary>
    /// Finds the LIKE patterns that are string constants starting with the wildcard % or _.
    /// </summary>
    public class LeadingWildcardAnalyzer : CodeAnalyzer
    {
        public override void EnterPredicate(TSqlParser.PredicateContext context)
        {
            if (context.LIKE() == null)
                return;
            TSqlParser.ExpressionContext pattern = context.expression(1);
            ITerminalNode text = pattern.constant() == null ? null : pattern.constant().STRING();
            if (text == null)
                return;
            string value = text.GetText();
            // Cutting after the first quote also drops an N prefix, so N'%abc' and '%abc' both
            // test as %abc; a pattern that is a column or a variable was already skipped above.
            value = value.Substring(value.IndexOf('\'') + 1);
            if (value.StartsWith("%") || value.StartsWith("_"))
                Report(pattern);
        }
    }
}
