/*
 * Walks an ANTLR parse tree depth first and hands each node to every analyzer in the given
 * sequence. A rule node gets enter callbacks before its children and exit callbacks after them,
 * while terminals and error nodes get their own visit calls. After each terminal the Progress
 * event reports the percentage of the start tree's token range reached so far. The cancellation
 * token is checked at every node, so a cancelled walk stops visiting new nodes.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Devart.SytaTor;
using Devart.SytaTor.CodeAnalysis;

namespace ParseTreeAnalysis
{
  internal class ParseTreeWalker
  {
    public ParseTreeWalker(IParseTree tree, CancellationToken cancellationToken)
    {
      _startTree = tree;
      _cancellationToken = cancellationToken;
      ParserRuleContext currentContext = tree as ParserRuleContext;
      // This is the progress denominator: the root rule's stop token index when positive,
      // otherwise 1, so the division never divides by zero. For example, a root stopping at token
      // 400 makes token 100 report 25.
      _lastTokenIndex = currentContext != null && currentContext.Stop != null && currentContext.Stop.TokenIndex > 0 ? currentContext.Stop.TokenIndex : 1;
    }

    public event EventHandler<ProgressEventArgs> Progress;
    
    public void Walk(IEnumerable<ICodeAnalyzer> analyzers)
    {
      if(_startTree == null || analyzers == null)
        return;

      WalkNode(analyzers, _startTree);
    }

    void WalkNode(IEnumerable<ICodeAnalyzer> analyzers, IParseTree tree)
    {
      if(_cancellationToken.IsCancellationRequested)
        return;

      // Error nodes are tested first because in ANTLR an IErrorNode is also an ITerminalNode;
      // testing for terminals first would send error nodes to VisitTerminal.
      IErrorNode errorNote = tree as IErrorNode;
      if(errorNote != null)
      {
        VisitErrorNode(analyzers, errorNote);
        return;
      }

      ITerminalNode terminalNode;
      if((terminalNode = tree as ITerminalNode) != null)
      {
        VisitTerminal(analyzers, terminalNode);
        return;
      }

      // Any node that is neither an error node nor a terminal is cast to ParserRuleContext, and
      // another IParseTree kind would throw InvalidCastException.
      ParserRuleContext ruleContext = (ParserRuleContext)tree;
      EnterRules(analyzers, ruleContext);
      WalkChildren(analyzers, ruleContext);                            
      ExitRules(analyzers, ruleContext);
    }

    void VisitErrorNode(IEnumerable<ICodeAnalyzer> analyzers, IErrorNode errorNote)
    {
      foreach(var analyzer in analyzers)
      {
        analyzer.VisitErrorNode(errorNote);
      }
    }

    void VisitTerminal(IEnumerable<ICodeAnalyzer> analyzers, ITerminalNode terminalNode)
    {
      foreach(var analyzer in analyzers)
      {
        analyzer.VisitTerminal(terminalNode);
      }

      if(Progress != null)
      {
        // Integer division truncates the result, so token 7 with a last index of 30 reports 23.
        long progress = terminalNode.Symbol.TokenIndex * 100 / _lastTokenIndex;
        Progress(this, new ProgressEventArgs(progress));
      }
    }

    void EnterRules(IEnumerable<ICodeAnalyzer> analyzers, ParserRuleContext ruleContext)
    {
      foreach(var analyzer in analyzers)
      {
        // For each analyzer the generic EnterEveryRule runs before the rule-specific EnterRule,
        // and ExitRules reverses that pair on the way out.
        analyzer.EnterEveryRule(ruleContext);
        ruleContext.EnterRule(analyzer);
      }
    }

    void WalkChildren(IEnumerable<ICodeAnalyzer> analyzers, IRuleNode ruleContext)
    {
      int childCount = ruleContext.ChildCount;
      for(int i = 0; i < childCount; i++)
      {        
        // After cancellation the remaining siblings return at once, but ExitRules still runs for
        // every rule node already entered, so enter and exit calls stay paired.
        WalkNode(analyzers, ruleContext.GetChild(i));        
      }
    }

    void ExitRules(IEnumerable<ICodeAnalyzer> analyzers, ParserRuleContext ruleContext)
    {
      foreach(var analyzer in analyzers)
      {
        ruleContext.ExitRule(analyzer);
        analyzer.ExitEveryRule(ruleContext);                
      }
    }
        
    IParseTree _startTree;
    CancellationToken _cancellationToken;
    int _lastTokenIndex;
  }
}
