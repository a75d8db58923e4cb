using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis.SqlServer
{
    /// <summary>
    /// Base of the analyzers of the T-SQL parse tree: each reports the nodes that break its rule,
    /// with the rule's name as the message.
    /// </summary>
    public abstract class CodeAnalyzer : TSqlBaseListener, ICodeAnalyzer
    {
        private CodeAnalysisRule rule;
        private ICodeAnalysisContext context;

        public void Initialize(CodeAnalysisRule rule, ICodeAnalysisContext context)
        {
            this.rule = rule;
            this.context = context;
        }

        /// <summary>
        /// Reports the text of a node as a finding of the rule, unless the parser made up part of
        /// the node to recover from a syntax error.
        /// </summary>
        protected void Report(ParserRuleContext node)
        {
            if (Trees.Descendants(node).OfType<IErrorNode>().Any())
                return;
            TextSpan start = ((ITextToken)node.Start).Span;
            var stop = node.Stop as ITextToken;
            TextSpan end = stop == null || stop.StopIndex < node.Start.StartIndex ? start : stop.Span;
            context.AddAnalysisUnit(new AnalysisUnit(rule, rule.Name, new TextSpan(start.StartColumn, start.StartLine, end.EndColumn, end.EndLine)));
        }
    }
}
